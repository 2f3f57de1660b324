using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    #region Value Animation classes
    /// <summary>
    /// This is a structure that holds a value, such as position (in meters), and a time that it lies on in seconds.
    /// </summary>
    public class ConnectedValue
    {
        public Object connectedType;

        public List<Keyframe> floats = new List<Keyframe>();

        public ConnectedValue(Object connectThis)
        {
            connectedType = connectThis;
        }
    }
    #endregion
}
