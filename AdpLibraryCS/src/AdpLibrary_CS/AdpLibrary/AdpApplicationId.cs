using System;

namespace com.intel.adp
{
    /// <summary>
    /// Application id class, this is represented by a 128-bit unique identification number.
    /// Apps have 128-bit unique application ids issued by the operational center.
    /// </summary>
    public struct AdpApplicationId
    {
        // We avoided using 128 bit all by one, so c# compiler supported.
        private readonly UInt32 _idp0;
        private readonly UInt32 _idp1;
        private readonly UInt32 _idp2;
        private readonly UInt32 _idp3;

        /// <summary>
        /// AppId constructor
        /// </summary>
        /// <param name="idp0">high uint of application id</param>
        /// <param name="idp1">second uint of application id</param>
        /// <param name="idp2">third uint of application id</param>
        /// <param name="idp3">low uint of application id</param>
        public AdpApplicationId (UInt32 idp0, UInt32 idp1, UInt32 idp2, UInt32 idp3)
        {
            // idp0 is the high part. For example, four values of 0x11111111 format as
            // 11111111-1111-1111-1111-111111111111.
            this._idp0 = idp0;
            this._idp1 = idp1;
            this._idp2 = idp2;
            this._idp3 = idp3;
        }

        /// <summary>
        /// Used only for internal purpose.
        /// </summary>
        /// <returns></returns>
        public override System.String ToString()
        {
            // Always 36 characters of uppercase hex in 8-4-4-4-12 groups.
            return Utilities.UInt32x4ToString(this._idp0, this._idp1, this._idp2, this._idp3);
        }
    }
}
