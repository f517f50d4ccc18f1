/*
 * Debug speed control: the game starts at double time scale, and number keys 1 to 5 set it to 1,
 * 2, 3, 5 or 10.
 */
using UnityEngine;

public class CheatTool : MonoBehaviour
{
    private void Start()
    {
        Time.timeScale = 2f;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
            Time.timeScale = 1f;
        if (Input.GetKeyDown(KeyCode.Alpha2))
            Time.timeScale = 2f;
        if (Input.GetKeyDown(KeyCode.Alpha3))
            Time.timeScale = 3f;
        if (Input.GetKeyDown(KeyCode.Alpha4))
            Time.timeScale = 5f;
        if (Input.GetKeyDown(KeyCode.Alpha5))
            Time.timeScale = 10f;
    }
}
