/*
 * Remembers its position and parent at Start; ResetState puts both back and deactivates the
 * object, so it can be reused from where it began.
 */
using UnityEngine;

public class Package : MonoBehaviour
{
    private Vector3 _defaultPosition;
    private Transform _defaultParent;

    // Start is called before the first frame update
    void Start()
    {
        _defaultPosition = transform.position;
        _defaultParent = transform.parent;
    }

    public void ResetState()
    {
        transform.position = _defaultPosition;
        transform.parent = _defaultParent;
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
