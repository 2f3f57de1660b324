using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// A 3D model with named animations, drawn at a position and scale
    /// </summary>
    public class XNAModel
    {
        private Model model;
        private Matrix[] modelTransforms;
        private Dictionary<string, ModelAnimation> animations = new Dictionary<string, ModelAnimation>();
        private ModelAnimation currentAnimation;

        public Vector3 Position { get; set; }
        public Vector3 Scale { get; set; } = Vector3.One;

        /// <summary>
        /// The animation being played, or the first one added
        /// </summary>
        public ModelAnimation CurrentAnimation
        {
            get { return currentAnimation; }
        }

        /// <summary>
        /// Loads the model by its asset name
        /// </summary>
        public void AddModel(string modelName, ContentManager content)
        {
            model = content.Load<Model>(modelName);
            modelTransforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(modelTransforms);
        }

        /// <summary>
        /// Loads an animation by its asset name from the Animations folder
        /// </summary>
        public void AddModelAnimation(string animationName, ContentManager content, float speed)
        {
            ModelAnimation animation = content.Load<ModelAnimation>("Animations/" + animationName);
            animation.Speed = speed;
            animation.Initialize(0);
            animations.Add(animationName, animation);

            if (currentAnimation == null)
                currentAnimation = animation;
        }

        /// <summary>
        /// Plays the named animation a number of times
        /// </summary>
        public void Play(string animationName, int loopNumber, bool loopBack)
        {
            currentAnimation = animations[animationName];
            currentAnimation.Play(loopNumber, loopBack);
        }

        public void Update(GameTime gameTime)
        {
            currentAnimation.Update(gameTime.ElapsedGameTime, Matrix.CreateScale(Scale) * Matrix.CreateTranslation(Position));
        }

        /// <summary>
        /// Draws the model's meshes, moved by the current animation's root bone
        /// </summary>
        public void Draw(Matrix projection, Matrix view)
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.World = modelTransforms[mesh.ParentBone.Index] * currentAnimation.skinTransforms[0];
                    effect.View = view;
                    effect.Projection = projection;
                }
                mesh.Draw();
            }
        }
    }
}
