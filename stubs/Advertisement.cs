// Stand-in for the ad service: it shows no ad, it prints that one was shown.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show(string placementId)
        {
            System.Console.WriteLine("ad: " + placementId + " shown");
        }
    }
}
