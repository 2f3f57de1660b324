using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace XNALibrary
{
    /// <summary>
    /// A class to hold the key frames of a 3D model animation
    /// </summary>
    public class ModelKeyframe
    {
        #region Variables

        private int bone;
        private TimeSpan time;
        private Matrix transform;

        #endregion

        #region Getters and Setters
        //Getters and Setters
        [ContentSerializerAttribute]
        public int Bone
        {
            get { return bone; }
            private set { bone = value; }
        }

        [ContentSerializerAttribute]
        public TimeSpan Time
        {
            get { return time; }
            private set { time = value; }
        }

        [ContentSerializerAttribute]
        public Matrix Transform
        {
            get { return transform; }
            private set { transform = value; }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="bone">
        /// The bone that the keyframe will hold
        /// the transform and the time
        /// </param>
        /// <param name="time">
        /// A duration of time from the original positon
        /// to which the transform will be applied 
        /// </param>
        /// <param name="transform">
        /// The change of position from the orginal
        /// position of the previous keyframe or
        /// originial model
        /// </param>
        public ModelKeyframe(int bone, TimeSpan time, Matrix transform)
        {
            Bone = bone;
            Time = time;
            Transform = transform;
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        private ModelKeyframe()
        {
        }
    }
}
