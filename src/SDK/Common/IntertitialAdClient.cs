/*
 * Declares loading and showing ads separately or together; setAdListener takes no listener
 * argument.
 */
namespace SDK.Common
{
    interface IntertitialAdClient{
        void setAdListener();

        void loadAds(string param);

        void loadAndShowAds(string param);

        void showAds(string param);

        void showTest(string str);
    
    }
}
