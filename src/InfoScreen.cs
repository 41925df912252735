using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>The info panel: the object this is on.</summary>
    public class InfoScreen : MonoBehaviour
    {
        public bool InfoShowing;

        public void InfoMain()
        {
            InfoShowing = !InfoShowing;
            gameObject.SetActive(InfoShowing);
        }
    }
}
