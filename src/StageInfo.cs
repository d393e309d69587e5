/*
 * Shows the stage rank as a label: rank 3 reads "STAGE 3".
 */
using UnityEngine;
using UnityEngine.UI;

public class StageInfo : MonoBehaviour
{
    public Text text;

    public void Setup(int rank)
    {
        text.text = string.Format("STAGE {0}", rank);
    }
}
