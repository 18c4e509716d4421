// Stand-in for the Unity engine's scene loading; the host sets the build list and the builder.
using System;

namespace UnityEngine.SceneManagement;

public record struct Scene(int buildIndex, string name);

public static class SceneManager
{
    public static string[] buildList = [];
    public static Action<string> builder; // lays out a scene's objects
    static Scene active;

    public static Scene GetActiveScene() => active;
    public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(buildList, sceneName));

    public static void LoadScene(int sceneBuildIndex)
    {
        if (sceneBuildIndex < 0 || sceneBuildIndex >= buildList.Length)
        {
            Debug.Log("Scene " + sceneBuildIndex + " is not in the build list: nothing loads");
            return;
        }
        Engine.Objects.ForEach(o => o.destroyed = true);
        Engine.Objects.Clear();
        active = new Scene(sceneBuildIndex, buildList[sceneBuildIndex]);
        builder(active.name);
    }
}
