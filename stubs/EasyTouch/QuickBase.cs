// Stand-in for EasyTouch's QuickBase (HedgehogTeam.EasyTouch), not its code: the base of the quick-action components.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class QuickBase : MonoBehaviour
    {
        public string quickActionName;
        protected int fingerIndex = -1;

        public virtual void OnEnable() { }

        public virtual void OnDisable() { }
    }
}
