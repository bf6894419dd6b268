using System;
using System.Collections.Generic;

/// <summary>
/// One wave of a level: a count per enemy type; an entry over 10 means entry - 10 bosses of that
/// type.
/// </summary>
[Serializable]
public class Wave {

    public List<int> wave;

}
