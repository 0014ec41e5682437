/*
 * Describes one image banner for the live service: Md5 string, file name, an order number and an
 * optional link target. Both WCF's data contract serializer and protobuf-net serialize it, and the
 * member numbers 1 to 4 are wire identifiers that must stay unchanged.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ObriRioLive.Web.LiveManagerClasses
{
    [Serializable]
    [DataContract(Name="ImageBannerMetaData")]
    [ProtoContract(Name = "ImageBannerMetaData")]
    public class ImageBannerMetaData : IExtensible
    {

        private string _Md5;
        
        private string _FileName;
        
        /// <summary>
        /// Required in both contracts, so it is always written, and a value never set goes out as
        /// 0.
        /// </summary>
        private int _OrderNo;
        
        /// <summary>
        /// Initialised to "" to match DefaultValue, so an unset link is neither sent by
        /// protobuf-net nor read back as null.
        /// </summary>
        private string _TargetLinkUrl="";
        private IExtension extensionObject;
        public ImageBannerMetaData()
        {
        }
        [DataMember(Name="Md5", Order=1, IsRequired=true)]
        [ProtoBuf.ProtoMemberAttribute(1, IsRequired=true, Name="Md5", DataFormat=ProtoBuf.DataFormat.Default)]
        public string Md5
        {
            get
            {
                return this._Md5;
            }
            set
            {
                this._Md5 = value;
            }
        }
        
        [DataMember(Name="FileName", Order=2, IsRequired=true)]
        [ProtoBuf.ProtoMemberAttribute(2, IsRequired=true, Name="FileName", DataFormat=ProtoBuf.DataFormat.Default)]
        public string FileName
        {
            get
            {
                return this._FileName;
            }
            set
            {
                this._FileName = value;
            }
        }
        /// <summary>
        /// TwosComplement writes the int as a plain varint: small non-negative values take one or
        /// two bytes, while any negative value takes ten.
        /// </summary>
        [DataMember(Name="OrderNo", Order=3, IsRequired=true)]
        [ProtoBuf.ProtoMemberAttribute(3, IsRequired=true, Name="OrderNo", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int OrderNo
        {
            get
            {
                return this._OrderNo;
            }
            set
            {
                this._OrderNo = value;
            }
        }
        [DataMember(Name = "TargetLinkUrl", Order = 4, IsRequired = false)]
        [ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name = "TargetLinkUrl", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string TargetLinkUrl
        {
            get
            {
                return this._TargetLinkUrl;
            }
            set
            {
                this._TargetLinkUrl = value;
            }
        }
        #region IExtensible Members

        /// <summary>
        /// Keeps fields unknown to this class so protobuf-net can write them back unchanged; the
        /// store is created only when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        #endregion
    }
}
