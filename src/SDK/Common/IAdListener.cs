/*
 * Callbacks for an ad's load, error and dismissal, each receiving a string.
 */
namespace SDK.Common
{
    interface IAdListener {
        void onLoaded(string param);
        void onError(string param);
        void onDismissed(string param);
    }
}
