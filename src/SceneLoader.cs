/*
 * Starts a scene load by name, then runs the optional callback immediately.
 */
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class SceneLoader : SingletonMono<SceneLoader>
{
    public void loadScene(string name, UnityAction callback = null)
    {
        SceneManager.LoadScene(name);
        callback?.Invoke();
    }
}
