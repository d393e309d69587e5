// Stand-in for UnityEngine.Animator and AnimatorStateInfo (not Unity's code): no bones move;
// states of the controller are started and remembered per layer (name, normalised
// time), parameters are kept. The body's centre (bodyPosition) is the Hips bone's position, the
// animator's own without one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HumanBodyBones
    {
        Hips, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot, Spine, Chest, Neck, Head,
        LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm, LeftLowerArm, RightLowerArm, LeftHand, RightHand,
        LeftToes, RightToes, LeftEye, RightEye, Jaw,
        LeftThumbProximal, LeftThumbIntermediate, LeftThumbDistal, LeftIndexProximal, LeftIndexIntermediate, LeftIndexDistal,
        LeftMiddleProximal, LeftMiddleIntermediate, LeftMiddleDistal, LeftRingProximal, LeftRingIntermediate, LeftRingDistal,
        LeftLittleProximal, LeftLittleIntermediate, LeftLittleDistal,
        RightThumbProximal, RightThumbIntermediate, RightThumbDistal, RightIndexProximal, RightIndexIntermediate, RightIndexDistal,
        RightMiddleProximal, RightMiddleIntermediate, RightMiddleDistal, RightRingProximal, RightRingIntermediate, RightRingDistal,
        RightLittleProximal, RightLittleIntermediate, RightLittleDistal,
        UpperChest, LastBone
    }

    public class Animator : Behaviour
    {
        // A state started on a layer: kept so clip events and IK can be driven from it.
        internal class PlayingState
        {
            public RuntimeAnimatorController.State state;
            public int layer;
            public float normalizedTime;
        }

        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public bool applyRootMotion;
        public bool logWarnings = true;

        [NonSerialized] internal readonly Dictionary<int, PlayingState> playing = new Dictionary<int, PlayingState>();
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] internal float lookAtWeight;
        [NonSerialized] internal Vector3 lookAtPosition;

        public int parameterCount => runtimeAnimatorController != null ? runtimeAnimatorController.parameters.Count : 0;
        public Vector3 rootPosition => transform.position;
        public Vector3 bodyPosition => (GetBoneTransform(HumanBodyBones.Hips) ?? transform).position;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            StartState(stateName, layer, normalizedTime);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity, float normalizedTransitionTime = 0f)
        {
            StartState(stateName, layer, normalizedTimeOffset);
        }

        // No blending: a cross-fade starts its state at once.
        void StartState(string stateName, int layer, float normalizedTime)
        {
            RuntimeAnimatorController.State state = runtimeAnimatorController != null ? runtimeAnimatorController.FindState(stateName, layer) : null;
            if (state == null)
            {
                if (logWarnings && runtimeAnimatorController != null) Debug.LogWarning("Animator.GotoState: State could not be found");
                return;
            }
            int target = layer < 0 ? state.layer : layer;
            // As Unity: with no time given, a state that is already playing goes on.
            if (float.IsNegativeInfinity(normalizedTime) && playing.TryGetValue(target, out PlayingState current) && current.state == state) return;
            float start = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            playing[target] = new PlayingState { state = state, layer = target, normalizedTime = start };
        }

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }

        // A humanoid bone is the descendant named after it (case ignored), else null.
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            string bone = humanBoneId.ToString();
            foreach (Transform t in transform.SelfAndDescendants())
            {
                if (t != transform && string.Equals(t.name, bone, StringComparison.OrdinalIgnoreCase)) return t;
            }
            return null;
        }

        public void SetBoneLocalRotation(HumanBodyBones humanBoneId, Quaternion rotation)
        {
            Transform bone = GetBoneTransform(humanBoneId);
            if (bone != null) bone.localRotation = rotation;
        }

        // The state playing on the layer (none: a default info that matches no name).
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(playing.TryGetValue(layerIndex, out PlayingState current) ? current.state.name : null);
        }

        public void SetLookAtWeight(float weight) { lookAtWeight = Mathf.Clamp01(weight); }
        public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }
    }

    public struct AnimatorStateInfo
    {
        readonly string name;

        internal AnimatorStateInfo(string name) { this.name = name; }

        public bool IsName(string name) { return name != null && this.name == name; }
    }
}
