/*
 * Singleton that loads a scene by name with Application.LoadLevel, which replaces the current
 * scene.
 */
using UnityEngine;

namespace Assets.Core
{
    public class SceneManager
    {
        public static SceneManager Instance = new SceneManager();

        public void LoadLevelScene(string name, bool showLoading)
        {
            Application.LoadLevel(name);
        }
    }
}
