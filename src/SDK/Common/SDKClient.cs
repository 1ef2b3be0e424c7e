/*
 * Declares starting an SDK from an app id, plus a string test call.
 */
using UnityEngine;
namespace SDK.Common {
    interface SDKClient {

        void startSDK(string app_id);

        void showTest(string str);
    }
}
