using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    public class XNAXML
    {
        #region XNA XML reading/writing commands
        ///<summary>
        ///Parses first three digits of a string and creates a Vector3.
        ///Used when loading float3 tags from xml files.
        ///</summary>
        public static Vector3 ReadFloat3(string float3)
        {
            // Needs exactly three numbers split by single spaces: "1.5 2 -3" gives (1.5, 2, -3).
            // With no space, IndexOf gives -1 and Substring throws. A double space leaves an empty
            // part that float.Parse rejects.
            string add = float3.Substring(0, float3.IndexOf(' '));
            float3 = float3.Remove(0, add.Length + 1);
            string add2 = float3.Substring(0, float3.IndexOf(' '));
            float3 = float3.Remove(0, add2.Length + 1);
            // Everything after the second space is taken as the third number, so a fourth value
            // makes float.Parse throw.
            string add3 = float3.Substring(0, float3.Length);

            // InvariantCulture keeps '.' as the decimal point whatever the machine's locale.
            return new Vector3(float.Parse(add, CultureInfo.InvariantCulture), float.Parse(add2, CultureInfo.InvariantCulture), float.Parse(add3, CultureInfo.InvariantCulture));
        }
        #endregion
    }
}
