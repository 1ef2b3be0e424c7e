using UnityEngine;

namespace SDK.Api
{
    /// <summary>
    /// Starts the ad network's SDK. The network is a service that is not rebuilt here, so each call
    /// ends in a plain report through Debug.Log.
    /// </summary>
    class SDKControl : SDK.Common.SDKClient
    {
        public void startSDK(string app_id)
        {
            Debug.Log("startSDK " + app_id);
        }

        public void showTest(string str)
        {
            Debug.Log("showTest " + str);
        }
    }
}
