// Stand-in for spine-unity 3.6's SkeletonGraphic: a skeleton drawn as a UI graphic. Only its
// AnimationState is used; it is made on first use and advanced each Update by Time.deltaTime.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        [NonSerialized] AnimationState state;

        public AnimationState AnimationState { get { return state ?? (state = new AnimationState()); } }

        void Update()
        {
            if (state != null) state.Update(Time.deltaTime);
        }
    }
}
