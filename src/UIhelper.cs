using UnityEngine;

namespace Mahjong
{
    public class UIhelper
    {
        /// <summary>
        /// Informacja dla gracza; bez sceny UI idzie do logu
        /// </summary>
        public void ShowSomeInfo(string info)
        {
            Debug.Log(info);
        }
    }
}
