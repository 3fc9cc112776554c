/*
 * Animates a Text label so its shown number moves toward count by at most step units per second
 * instead of jumping.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Base
{
  public class BaseCounterLabelUI : BaseMonoBehaviour
  {
    public bool useScaledTime = false;
    public int step = 1000;

    public int count = 0;
    protected int showCount = 0;

    protected Text text = null;

    protected virtual void Awake()
    {
      text = GetComponent<Text>();
    }

    protected virtual void Update()
    {
      if (count != showCount)
      {
        // Ceil keeps each frame's move whole, so step 1000 at 0.0163 s moves 17.
        showCount = Mathf.RoundToInt(Mathf.MoveTowards(showCount, count, Mathf.Ceil(step * ((useScaledTime) ? Time.deltaTime : Time.unscaledDeltaTime))));

        text.text = showCount.ToString();
      }
    }
  }

}
