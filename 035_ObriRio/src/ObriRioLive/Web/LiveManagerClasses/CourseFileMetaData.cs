/*
 * Describes one course file for the live service: an Md5 string, a file name and an optional
 * show-time string. Both WCF's data contract serializer and protobuf-net serialize it, and the
 * numbers 1 to 3 in the attributes are field identifiers both sides must agree on.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ObriRioLive.Web.LiveManagerClasses
{
    [Serializable]
    [DataContract(Name="CourseFileMetaData")]
    [ProtoContract(Name="CourseFileMetaData")]
    public class CourseFileMetaData : IExtensible
    {
        
        private string _Md5;
        
        private string _FileName;
        
        /// <summary>
        /// Starts as "" to match DefaultValue(""), so protobuf-net skips writing an unchanged value
        /// and a receiver that gets no field 3 still reads "" instead of null.
        /// </summary>
        private string _CourseShowTime="";
      
       
        private IExtension extensionObject;
        public CourseFileMetaData()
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
        
        [ProtoBuf.ProtoMemberAttribute(2, IsRequired=true, Name="FileName", DataFormat=ProtoBuf.DataFormat.Default)]
        [DataMember(Name="FileName", Order=2, IsRequired=true)]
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
        [DefaultValue("")]
        [DataMember(Name = "CourseShowTime", Order = 3, IsRequired = false)]
        [ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = "CourseShowTime", DataFormat = ProtoBuf.DataFormat.Default)]
        public string CourseShowTime
        {
            get
            {
                return this._CourseShowTime;
            }
            set
            {
                this._CourseShowTime = value;
            }
        }
        #region IExtensible Members

        /// <summary>
        /// Gives protobuf-net a store, created on demand when createIfMissing is true, for fields
        /// this class does not define, so unknown data survives being read and written back.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        #endregion
    }
}
