/*
 * Forwards UI button presses to the MovementController on the assigned robot object, with one
 * public handler per action, looking the component up on each call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClicked : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before any handler runs, since each one reads it without a check.
    /// </summary>
    public GameObject robot;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void startNewCycle()
    {
        Debug.Log("starting full cycle");
        robot.GetComponent<MovementController>().startNewCycle();
    }

    public void pauseCurrentCycle()
    {
        robot.GetComponent<MovementController>().pauseCurrentCycle();
    }

    public void resetCurrentCycle()
    {
        robot.GetComponent<MovementController>().resetCurrentCycle();
    }

    public void resetMean()
    {
        robot.GetComponent<MovementController>().resetMean();
    }
}
