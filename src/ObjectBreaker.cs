/*
 * Turns a tree into a falling physics body when this object's trigger touches it. Sibling
 * transforms are attached to the tree, a 2000 kg Rigidbody is added, the winch button's close
 * action and a break sound fire, and five seconds later the body and collider are removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Collider))]
public class ObjectBreaker : MonoBehaviour
{
    private const string COLLIDERTAG = "Tree";
    public Button winchButtonClose;
    
    void OnTriggerEnter(Collider other)
    {
        if(other.tag == COLLIDERTAG)
        {
            Rigidbody _rb = other.gameObject.GetComponent<Rigidbody>();

            // A Rigidbody means this tree has already been broken, so later contacts with it are
            // ignored.
            if(_rb != null)
                return;

            other.gameObject.GetComponent<Collider>().enabled = true;
            
            int thisIndex = other.gameObject.transform.GetSiblingIndex();
            
            for(int i = other.gameObject.transform.parent.GetChildCount() - 1; i >= 0; i--)
            {
                if(thisIndex == i)
                {
                    continue;
                }

                Transform child = other.gameObject.transform.parent.GetChild(i);
                child.SetParent(other.gameObject.transform);
            }
                
            _rb = other.gameObject.AddComponent<Rigidbody>();
            _rb.mass = 2000f;
            winchButtonClose.onClick.Invoke();
            GameManager.instance.treeBreak.Play();
            // Calls the coroutine overload below, which takes a Rigidbody and a Collider, and not
            // Object.Destroy.
            StartCoroutine(Destroy(_rb, other.gameObject.GetComponent<Collider>()));
       
        }    
    }

    IEnumerator Destroy(Rigidbody rb, Collider col)
    {
        yield return new WaitForSeconds(5f);
        Destroy(rb);
        Destroy(col);
    }

    void OnTriggerExit(Collider other)
    {

    }
}
