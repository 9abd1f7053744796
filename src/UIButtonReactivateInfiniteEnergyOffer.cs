/*
 * A click re-arms the infinite energy offer and lowers the depletion count by four.
 */
using UnityEngine;

public class UIButtonReactivateInfiniteEnergyOffer : MonoBehaviour 
{
    void OnClick()
    {
		Energy.g_InfiniteEnergyOffered = false;
		Energy.g_NumTimesEnergyDepleted -= 4;
    }
}
