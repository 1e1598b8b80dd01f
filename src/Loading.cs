using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Scene that loads straight into MainMenu as soon as it starts.
/// </summary>
public class Loading : MonoBehaviour
{
    void Start()
    {

        SceneManager.LoadScene("MainMenu");
    }

}
