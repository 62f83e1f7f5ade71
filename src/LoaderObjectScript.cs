using UnityEngine;
using UnityEngine.SceneManagement;

// This is the script used to load the root scene and all other scripts we need for future scenes
public class LoaderObjectScript : MonoBehaviour
{
    /// <summary>
    /// One instance survives scene loads; any later copy destroys itself in Awake.
    /// </summary>
    static LoaderObjectScript instance = null;

    public static LoaderObjectScript Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // A duplicate returns before loading, so Main is opened only once.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        DontDestroyOnLoad(gameObject);

        // load the Main scene
        SceneManager.LoadScene("Main");
    }
}
