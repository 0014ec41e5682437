/*
 * Describes one map file for the live service: Md5 string, file name, a Dpi integer and an
 * optional show-time string. Both WCF's data contract serializer and protobuf-net handle it under
 * the same contract name, and member numbers 1 to 4 are the wire identifiers shared with the
 * receiver.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;
using System.ComponentModel;
using System.Runtime.Serialization;


namespace ObriRioLive.Web.LiveManagerClasses
{
    [Serializable]
    [DataContract(Name="MapFileMetaData")]
    [ProtoContract(Name="MapFileMetaData")]
    public class MapFileMetaData : IExtensible
    {
        
        private string _Md5;
        
        private string _FileName;
        
        /// <summary>
        /// Marked required in both contracts, so it is always serialized, as 0 when never set.
        /// </summary>
        private int _Dpi;
        
        /// <summary>
        /// The "" start value pairs with DefaultValue("") so an absent field 4 reads as "" and an
        /// unchanged one is not written.
        /// </summary>
        private string _MapShowTime="";
        private IExtension extensionObject;
        public MapFileMetaData()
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
        /// Encoded as a plain varint, so a negative value costs ten bytes while typical positive
        /// values stay short.
        /// </summary>
        [DataMember(Name="Dpi", Order=3, IsRequired=true)]
        [ProtoBuf.ProtoMemberAttribute(3, IsRequired=true, Name="Dpi", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int Dpi
        {
            get
            {
                return this._Dpi;
            }
            set
            {
                this._Dpi = value;
            }
        }
        [DataMember(Name = "MapShowTime", Order = 4, IsRequired = false)]
        [ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name = "MapShowTime", DataFormat = ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string MapShowTime
        {
            get
            {
                return this._MapShowTime;
            }
            set
            {
                this._MapShowTime = value;
            }
        }

        #region IExtensible Members

        /// <summary>
        /// Holds fields this class does not know so they survive a protobuf-net read and write; the
        /// store appears only when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        #endregion
    }
}
