using UnityEngine;
using UnityEngine.UI;

public class ScoreTextScript : MonoBehaviour
{
    // Start is called before the first frame update
    Text text;
    void Start()
    {
        text = GetComponent<Text>();
    }
    /// <summary>
    /// Static, so every score text shows one shared count that outlives scene loads.
    /// </summary>
    public static int coinAmount = 0;
    // Update is called once per frame
    void Update()
    {
        text.text = coinAmount.ToString();
    }
}
