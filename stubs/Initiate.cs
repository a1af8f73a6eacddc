// A plain stand-in for the bought scene-fade asset: it loads the scene; no fade is drawn.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Initiate
{
    public static void Fade(string scene, Color col, float multiplier) => SceneManager.LoadScene(scene);
    public static void Fade(int scene, Color col, float multiplier) => SceneManager.LoadScene(scene);
}
