// Stand-in for the Android billing bridge, which is not rebuilt here: no store can be reached, so
// every purchase is refused and logged. Only a test's own call may set purchasesSucceed.
using UnityEngine;

public class AndroidManager
{
    public static readonly AndroidManager Instance = new AndroidManager();

    public bool purchasesSucceed = false;

    public void Buy(string productId)
    {
        if (!purchasesSucceed)
        {
            Debug.Log("Purchase refused, no store here: " + productId);
            return;
        }
        Debug.Log("Purchase succeeded: " + productId);
        // As the store's success callback would.
        rullrec.inapp_success = true;
    }
}
