/*
 * Holds a map button's level, lock state, stars, current flag and target; setLevel stores the
 * unlocked argument inverted, as isLocked.
 */
using UnityEngine;

public class NixLevelButton : MonoBehaviour
{
    public int levelIdx;
    public bool isLocked;
    public int stars;
    public bool isCurrent;
    public string target;

    public void setLevel(int idx, bool unlocked, int stars, bool current)
    {
        levelIdx = idx;
        isLocked = !unlocked;
        this.stars = stars;
        isCurrent = current;
    }

    public void setType(string target)
    {
        this.target = target;
    }
}
