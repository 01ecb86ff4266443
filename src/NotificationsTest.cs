/*
 * At start, schedules the "First" entry through the Area730 Android example controller and logs
 * it.
 */
using UnityEngine;
using Area730.Examples;

public class NotificationsTest : MonoBehaviour
{
    ExampleSceneController notify_android = new ExampleSceneController();

    IOSExampleSceneController notify_ios = new IOSExampleSceneController();
    void Start()
    {
        notify_android.ScheduleFromList("First");
        Debug.Log("Android");
    }
}
