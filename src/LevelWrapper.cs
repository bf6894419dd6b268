using System;
using System.Collections.Generic;

[Serializable]
public class LevelWrapper {
    public List<Level> levels;

    /// <summary>
    /// Fills the given object in place; levels.json must be in Resources/LevelsJSON.
    /// </summary>
    public void LoadFromJSON(LevelWrapper wrapper)
    {
            //Load our levels.json from Resources Folder and parse it to wrapper
            var jsonTextFile = UnityEngine.Resources.Load<UnityEngine.TextAsset>("LevelsJSON/levels");
            UnityEngine.JsonUtility.FromJsonOverwrite(jsonTextFile.text, wrapper);
    }
}
