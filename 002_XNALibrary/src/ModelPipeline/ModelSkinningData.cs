/*
 * Holds a model's skinning tables: bind pose and inverse bind pose matrices, an integer skeleton
 * hierarchy list and a map from bone name to index. Each table sits behind a
 * ContentSerializer-marked property with a private setter, so the content pipeline can fill it
 * after building the object through the private parameterless constructor.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;


namespace XNALibrary
{
    public class ModelSkinningData
    {
        private List<Matrix> bindPose;
        private List<Matrix> inverseBindPose;
        private List<int> skeletonHierarchy;
        /// <summary>
        /// Keys are bone names, and one name can map to only one index; reading a missing name
        /// through the indexer throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, int> boneIndices;

        // List getter + setters
        #region Getters and Setters
        #region BindPose list
        [ContentSerializer]
        public List<Matrix> BindPose
        {
            get { return bindPose; }
            private set { bindPose = value; }
        }
        #endregion
        #region InverseBindPose list
        [ContentSerializer]
        public List<Matrix> InverseBindPose
        {
            get { return inverseBindPose; }
            private set { inverseBindPose = value; }
        }
        #endregion
        #region SkeletonHierarchy list
        [ContentSerializer]
        public List<int> SkeletonHierarchy
        {
            get { return skeletonHierarchy; }
            private set { skeletonHierarchy = value; }
        }
        #endregion
        #region BoneIndices list
        [ContentSerializer]
        public Dictionary<string, int> BoneIndices
        {
            get { return boneIndices; }
            private set { boneIndices = value; }
        }
        #endregion
        #endregion
        // The normal constructor
        public ModelSkinningData(List<Matrix> bindPose, List<Matrix> inverseBindPose, List<int> skeletonHierarchy, Dictionary<string, int> boneIndices)
        {
            // The arguments are stored by reference, not copied, so later edits to the caller's
            // collections show up here; null arguments are kept as null.
            BindPose = bindPose;
            InverseBindPose = inverseBindPose;
            SkeletonHierarchy = skeletonHierarchy;
            BoneIndices = boneIndices;
        }

        // Every other private constructor is used by the ContentExtension(s)
        private ModelSkinningData()
        {
        }
    }
}
