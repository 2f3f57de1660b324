using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace XNALibrary
{
    /// <summary>
    /// A class to hold a 3D model
    /// animation structure.
    /// </summary>
    public class ModelAnimation
    {
        /// <summary>
        /// Animation states
        /// </summary>
        public enum AnimationState
        {
            /// <summary>
            /// Only Playing and Rewinding move time in UpdateBoneTransforms. A new instance starts
            /// Stopped.
            /// </summary>
            Playing, Stopped, Rewinding
        }
        //Arrays to hold the model's contents
        private Matrix[] boneTransforms;
        /// <summary>
        /// These three arrays stay null until Initialize, so calling Update before Initialize
        /// throws. Each holds one matrix per bind pose bone.
        /// </summary>
        private Matrix[] worldTransforms;
        /// <summary>
        /// Public output of Update, with one skinning matrix per bone.
        /// </summary>
        public Matrix[] skinTransforms;

        //Animation variables
        private TimeSpan currentTime;
        private int currentKeyframe;
        /// <summary>
        /// -1 loops forever, a positive value counts the passes left, and 0 stops at the next end
        /// reached.
        /// </summary>
        private int loopNumber;
        /// <summary>
        /// When the loops run out, true stops at the end opposite the one just reached and false
        /// holds the end reached.
        /// </summary>
        private bool loopBack;
        /// <summary>
        /// Defaults to 0, so until Speed is set the scaled frame time is zero and the pose never
        /// advances.
        /// </summary>
        private float speed;
        private float timePos;
        private AnimationState currState = AnimationState.Stopped;

        //The skinning data and duration of a model
        private ModelSkinningData skinningData;
        private TimeSpan duration;

        //The keyframes of an animation
        private List<ModelKeyframe> keyframes;

        #region Getters and Setters

        /// <summary>
        /// Hold the model runtime data
        /// </summary>
        [ContentSerializerAttribute]
        public ModelSkinningData SkinningData
        {
            get { return skinningData; }
            private set { skinningData = value; }
        }

        /// <summary>
        /// Hold the length of the animation
        /// </summary>
        [ContentSerializerAttribute]
        public TimeSpan Duration
        {
            get { return duration; }
            private set { duration = value; }
        }

        /// <summary>
        /// Hold the keyframes of the animations
        /// </summary>
        [ContentSerializerAttribute]
        public List<ModelKeyframe> Keyframes
        {
            get { return keyframes; }
            private set { keyframes = value; }
        }

        /// <summary>
        /// Get the current state of the animation
        /// (playing, stopped or rewinding)
        /// </summary>
        public AnimationState CurrentState
        {
            get { return currState; }
        }

        /// <summary>
        /// Get and set the current position in the animation
        /// Values must be between 0 and 1
        /// 
        /// 0 = start of animation
        /// 1 = end of animation
        /// </summary>
        public float TimePos
        {
            get { return timePos; }
            set
            {
                // SetTimePosition overwrites this with the clamped value, so 1.5 is stored as 1.
                timePos = value;
                SetTimePosition(value);
            }
        }

        /// <summary>
        /// Set or get the number of loops the animation
        /// will play
        /// </summary>
        public int LoopNumber
        {
            get { return loopNumber; }
            set { loopNumber = value; }
        }

        /// <summary>
        /// Set or get the speed of the animation
        /// 1 = normal speed
        /// </summary>
        public float Speed
        {
            get { return speed; }
            set { speed = value; }
        }
        #endregion

        /// <summary>
        /// Default construtor
        /// </summary>
        private ModelAnimation()
        {
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="skinningData">
        /// The skinning data from the model
        /// </param>
        /// <param name="duration">
        /// The total length of the animation
        /// </param>
        /// <param name="keyframes">
        /// The keyframes of the animation
        /// </param>
        public ModelAnimation(ModelSkinningData skinningData,
            TimeSpan duration, List<ModelKeyframe> keyframes)
        {
            SkinningData = skinningData;
            Duration = duration;
            Keyframes = keyframes;
            // The animation sits at its end until Initialize or SetTimePosition moves it.
            currentTime = Duration;
            currentKeyframe = 370;
        }

        /// <summary>
        /// Initizes all the arrays for the model and
        /// sets the position to the given time position
        /// </summary>
        /// <param name="timePos">
        /// The current position in the animation. This
        /// value must ne between 0 and 1
        /// 
        /// 0 = start of animation
        /// 1 = end of animation
        /// </param>
        public void Initialize(float timePos)
        {
            // Sized by the bind pose. Keyframe Bone values and SkeletonHierarchy entries must be
            // valid indices into these arrays.
            boneTransforms = new Matrix[SkinningData.BindPose.Count];
            worldTransforms = new Matrix[SkinningData.BindPose.Count];
            skinTransforms = new Matrix[SkinningData.BindPose.Count];
            SetTimePosition(timePos);
        }

        /// <summary>
        /// Sets the current position in the animation based off the
        /// time position given.
        /// </summary>
        /// <param name="timePos">
        /// The current position in the animation. This
        /// value must ne between 0 and 1
        /// 
        /// 0 = start of animation
        /// 1 = end of animation
        /// </param>
        public void SetTimePosition(float timePos)
        {
            // Out-of-range input is clamped, so -0.2 acts as 0 and 3 acts as 1.
            this.timePos = MathHelper.Clamp(timePos, 0, 1);
            currentTime = TimeSpan.FromSeconds(MathHelper.Lerp(0, (float)Duration.TotalSeconds, this.timePos));
            // The keyframe is picked by its share of the list, not by its time, and the index
            // truncates. With 10 keyframes at 0.5 this gives (int)4.5 = 4, while with a 2 s
            // Duration currentTime is 1 s.
            currentKeyframe = (int)MathHelper.Lerp(0, (keyframes.Count - 1), this.timePos);
        }

        /// <summary>
        /// Plays the animation forwards until it 
        /// reaches the end, stops or gets re wound
        /// </summary>
        public void Play()
        {
            // Resumes from where it is, unless the last keyframe was reached, in which case it
            // restarts from the start.
            if (currentKeyframe >= keyframes.Count - 1)
            {
                currentTime = TimeSpan.Zero;
                currentKeyframe = 0;
            }
            currState = AnimationState.Playing;
            // -1 means loop forever. loopBack keeps whatever value it had.
            loopNumber = -1;
        }

        /// <summary>
        /// Plays the animation forwards for a certain number of times,
        /// also, you can set whether the animation plays in reverse
        /// so the model looks like it's animating forwards and backwards
        /// much like the "Pace forward" animation of the running animations
        /// you seen in the Super Mario RPG overworld
        /// </summary>
        public void Play(int loopNumber, bool loopBack)
        {
            if (currentKeyframe >= keyframes.Count - 1)
            {
                currentTime = TimeSpan.Zero;
                currentKeyframe = 0;
            }
            currState = AnimationState.Playing;
            // Play(2, ...) makes two passes. Each pass over the end takes one off before the loop
            // test, and 0 stops.
            this.loopNumber = loopNumber;
            this.loopBack = loopBack;
        }

        /// <summary>
        /// Plays the animation backwards until it 
        /// reaches the start, stops or gets played again
        /// </summary>
        public void Rewind()
        {
            // Rewinds from the end only when already at keyframe 0, otherwise resumes from the
            // current keyframe.
            if (currentKeyframe == 0)
            {
                currentTime = Duration;
                currentKeyframe = keyframes.Count - 1;
            }
            currState = AnimationState.Rewinding;
            loopNumber = -1;
        }

        /// <summary>
        /// Plays the animation backwards for a certain number of times,
        /// also, you can set whether the animation plays forwards
        /// so the model looks like it's animating forwards and backwards
        /// much like the "Pace forward" animation of the running animations
        /// you seen in the Super Mario RPG overworld
        /// </summary>
        public void Rewind(int loopNumber, bool loopBack)
        {
            if (currentKeyframe == 0)
            {
                currentTime = Duration;
                currentKeyframe = keyframes.Count - 1;
            }
            currState = AnimationState.Rewinding;
            this.loopNumber = loopNumber;
            this.loopBack = loopBack;
        }

        /// <summary>
        /// Update the animation to a certain keyframe, and then it
        /// updates the current position in the animation
        /// </summary>
        public void Update(TimeSpan time, Matrix rootTransform)
        {
            //Find the next keyframe for bone transform
            for (int i = 0; i < keyframes.Count - 1; i++)
            {
                ModelKeyframe keyframe = keyframes[i];

                // Applies every keyframe earlier than currentTime so the pose matches the current
                // time before this frame's step. The last keyframe is never reached by this loop.
                if (keyframe.Time >= currentTime)
                {
                    break;
                }
                boneTransforms[keyframe.Bone] = keyframe.Transform;
            }
            // Lerp(0, 1, t) is just t, so 1.5 s into a 3 s animation gives 0.5. It is taken before
            // this frame's step.
            timePos = MathHelper.Lerp(0, 
                (float)Duration.TotalSeconds / (float)Duration.TotalSeconds, 
                (float)currentTime.TotalSeconds / (float)duration.TotalSeconds);
            // The order matters: local bone poses first, then world transforms built from parents,
            // then skinning matrices built from those.
            UpdateBoneTransforms(time);
            UpdateWorldTransforms(rootTransform, boneTransforms);
            UpdateSkinTransforms();
        }

        /// <summary>
        /// Updates the bone transforms
        /// </summary>
        public void UpdateBoneTransforms(TimeSpan time)
        {
            if (currState == AnimationState.Playing)
            {
                // Frame time is scaled by speed, so 16 ms at speed 2 advances 32 ms.
                time = TimeSpan.FromSeconds(speed * (float)time.TotalSeconds);
                
                //If the animation is meant to loop forever, then
                //just add the current time of the model animation
                if (loopNumber == -1 || loopNumber > 0)
                    time = currentTime + time;
                // Wraps past the end while loops remain. With a 2 s Duration, 2.5 s becomes 0.5 s.
                // Each wrap uses one loop.
                while (time > Duration)
                {
                    if (loopNumber > 0)
                        loopNumber--;
                    if (loopNumber == -1 || loopNumber > 0)
                        time -= Duration;
                    else
                    {
                        // Setting time to 0 or to Duration ends the while loop, because it is no
                        // longer above Duration.
                        if (loopBack)
                        {
                            currentTime = TimeSpan.Zero;
                            time = TimeSpan.Zero;
                            currState = AnimationState.Stopped;
                            currentKeyframe = 0;
                        }
                        else
                        {
                            currentTime = Duration;
                            time = Duration;
                            currState = AnimationState.Stopped;
                            currentKeyframe = keyframes.Count - 1;
                        }
                    }
                }
                //Go back to the start of the animation
                if (time < currentTime)
                {
                    // Time has wrapped back, so the pose restarts from the bind pose and keyframe
                    // 0. Keyframes only overwrite the bones they name, so poses left over from the
                    // end would otherwise remain.
                    currentKeyframe = 0;
                    skinningData.BindPose.CopyTo(boneTransforms, 0);
                }
                currentTime = time;

                //Find the next keyframe for bone transforms
                for (int keyframe = currentKeyframe; keyframe < keyframes.Count; keyframe++)
                {
                    // Applies each keyframe at or before currentTime once and moves
                    // currentKeyframe past it. Keyframes must be sorted by Time.
                    if (keyframes[keyframe].Time > currentTime)
                        break;
                    boneTransforms[keyframes[keyframe].Bone] = keyframes[keyframe].Transform;
                    currentKeyframe++;
                }
            }
            else if (currState == AnimationState.Rewinding)
            {
                time = TimeSpan.FromSeconds(speed * (float)time.TotalSeconds);

                if (loopNumber == -1 || loopNumber > 0)
                    currentTime -= time;
                // Wraps below zero while loops remain. With a 2 s Duration, -0.3 s becomes 1.7 s.
                while (currentTime < TimeSpan.Zero)
                {
                    if (loopNumber > 0)
                        loopNumber--;
                    if (loopNumber == -1 || loopNumber > 0)
                        currentTime += Duration;
                    else
                    {
                        // Running out of loops while rewinding stops at the end if loopBack is
                        // set, otherwise at the start.
                        if (loopBack)
                        {
                            currentTime = Duration;
                            time = Duration;
                            currState = AnimationState.Stopped;
                            currentKeyframe = keyframes.Count - 1;
                        }
                        else
                        {
                            currentTime = TimeSpan.Zero;
                            time = TimeSpan.Zero;
                            currState = AnimationState.Stopped;
                            currentKeyframe = 0;
                        }
                    }
                }
                if (time < currentTime)
                {
                    currentKeyframe = keyframes.Count - 1;
                }
                time = currentTime;

                //Find the next keyframe for bone transforms
                for (int keyframe = currentKeyframe; keyframe > 0; keyframe--)
                {
                    // Walks backwards applying keyframes at or after currentTime, stopping at the
                    // first earlier one.
                    if (keyframes[keyframe].Time < currentTime)
                        break;
                    boneTransforms[keyframes[keyframe].Bone] = keyframes[keyframe].Transform;
                    currentKeyframe--;
                }
            }
        }

        /// <summary>
        /// Update the world transforms
        /// </summary>
        /// <param name="rootTransform">The root transform</param>
        /// <param name="boneTransforms">The bone transforms</param>
        public void UpdateWorldTransforms(Matrix rootTransform, Matrix[] boneTransforms)
        {
            // Bone 0 is the root and takes rootTransform directly.
            worldTransforms[0] = this.boneTransforms[0] * rootTransform;
            for (int bone = 1; bone < worldTransforms.Length; bone++)
            {
                // Each parent index must be lower than its child's, so the parent's world
                // transform is already computed in this pass.
                int parentBone = skinningData.SkeletonHierarchy[bone];
                // XNA uses row vectors, so local * parent applies the bone's own transform first.
                worldTransforms[bone] = this.boneTransforms[bone] * worldTransforms[parentBone];
            }
        }

        /// <summary>
        /// Update the skin transforms
        /// </summary>
        public void UpdateSkinTransforms()
        {
            for (int bone = 0; bone < skinTransforms.Length; bone++)
            {
                // The inverse bind pose takes a vertex from model space into bone space before the
                // animated world transform places it. A pose equal to the bind pose yields
                // identity.
                skinTransforms[bone] = skinningData.InverseBindPose[bone] * worldTransforms[bone];
            }
        }
    }
}
