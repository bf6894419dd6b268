/*
 * Serializable so JsonUtility can fill its wave list when LevelWrapper parses the levels JSON.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Level  {

    public List<Wave> waves;
    
}
