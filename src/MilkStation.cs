/*
 * The Uploading coroutine moves milk into this station. Every five seconds it takes 10 from each
 * cow feeder and adds 10 here, until the level reaches 100. At that point the setter clears
 * filling and marks the station full. Start zeroes the level, or fills it to 100 in mission play
 * when the current task is TakeMilk.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MilkStation : MonoBehaviour
{
    public CowFeeder[] cowFeeders;
    public bool full;
    public Text indicator;

    public float _fillingLevel;
    public bool filling;

    private void Start()
    {
        FillingLevel = 0;
        if (PlayerData.GameRegime != GameRegime.Free && GameManager.instance.taskController.currentTask.actionRequired == ItemType.TakeMilk)
        {
            Debug.Log("!!!!!!!!!!!!!!!");

            FillingLevel = 100;
            full = true;
        }
    }
    private void Update()
    {
    }
    public float FillingLevel
    {
        get 
        {
            return _fillingLevel;
        }
        set 
        {
            _fillingLevel = value;
            indicator.text = value + "%";

            // Uses exact equality: only a level of exactly 100 ends collection and raises the
            // event counter once. Steps of 10 from 0 reach it on the tenth pass.
            if (_fillingLevel == 100)
            {
                filling = false;
                full = true;
                EventCounter.instance.Counter += 1;

            }
            else
            {
                full = false;
            }
        }
    }

    public IEnumerator Uploading()
    {
        filling = true;
        while (filling)
        {

            Debug.Log("filling");
            foreach (var feeder in cowFeeders)
            {
                feeder.FillingLevel -= 10;
            }
            FillingLevel += 10;

            yield return new WaitForSeconds(5);
        }

        yield break;
    }
}
