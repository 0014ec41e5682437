/*
 * Request messages for the live service. Each is a plain data holder that both WCF's
 * DataContractSerializer and protobuf-net can serialize under the same contract name. Ten of the
 * twelve classes carry an Md5 string at field 1, and most of those add a single payload object at
 * field 2. CheckVersionRequest holds only an application version, and SendLiveIdRequest holds six
 * text fields. In every class the DataMember Order equals the ProtoMember tag and every member is
 * marked required. Each class implements IExtensible so protobuf-net can keep fields the class
 * does not declare. No setter validates or converts anything; each stores exactly what it
 * receives.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

using System.ServiceModel;
using LiveManagerCompetition = ObriRioLive.API.Models.LiveManagerCompetition;

namespace ObriRioLive.Web.LiveManagerClasses
{
    #region Request classes (datacontract methods and datamembers)

    /// <summary>
    /// "CheckVersion" proto buff -based method class
    /// </summary>
     [Serializable]
     [DataContract(Name = "CheckVersionRequest")]
     [ProtoContract(Name = "CheckVersionRequest")]
     public class CheckVersionRequest : IExtensible
     {
         /// <summary>
         /// Backing field; the serializers work through the public property, where the attributes
         /// sit.
         /// </summary>
         private string _ApplicationVersion;
         /// <summary>
         /// Tag 1 in both serializers. DataContractSerializer rejects incoming data that lacks a
         /// member marked IsRequired.
         /// </summary>
         [DataMember(Order = 1, IsRequired = true)]
         [ProtoMember(1, IsRequired = true, Name = @"ApplicationVersion", DataFormat = DataFormat.Default)]
         public string ApplicationVersion
         {
             get { return _ApplicationVersion; }
             set { _ApplicationVersion = value; }
         }
         /// <summary>
         /// Starts null. protobuf-net puts fields it reads from the wire that this class does not
         /// declare here, so they can be written out again unchanged.
         /// </summary>
         private IExtension extensionObject;

         /// <summary>
         /// Explicit interface implementation, so it is reachable only through an IExtensible
         /// reference. With createIfMissing false it returns the current object, or null, without
         /// allocating.
         /// </summary>
         IExtension IExtensible.GetExtensionObject(bool createIfMissing)
             { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }


     /// <summary>
     /// "SendLiveIdRequest" proto buff -based method class
     /// </summary>
     [Serializable]
     [DataContract(Name = "SendLiveIdRequest")]
     [ProtoContract(Name = "SendLiveIdRequest")]
     public class SendLiveIdRequest : IExtensible
     {
         /// <summary>
         /// All six fields are strings; nothing here fixes a format, so for example the date in
         /// CompetitionDate is whatever text the caller puts in.
         /// </summary>
         private string _CompetitionName;
         private string _Place;
         private string _Organizer;
         private string _CompetitionDate;
         private string _LicenseOwner;
         private string _RequestorsEmailAddress;

         /// <summary>
         /// Tags run 1 to 6 in declaration order, matching DataMember Order. Changing a tag changes
         /// the wire format, and peers still using the old number would no longer read the field.
         /// </summary>
         [DataMember(Order = 1, IsRequired = true)]
         [ProtoMember(1, IsRequired = true, Name = @"CompetitionName", DataFormat = DataFormat.Default)]
         public string CompetitionName
         {
             get { return _CompetitionName; }
             set { _CompetitionName = value; }
         }

         [DataMember(Order = 2, IsRequired = true)]
         [ProtoMember(2, IsRequired = true, Name = @"Place", DataFormat = DataFormat.Default)]
         public string Place
         {
             get { return _Place; }
             set { _Place = value; }
         }

         [DataMember(Order = 3, IsRequired = true)]
         [ProtoMember(3, IsRequired = true, Name = @"Organizer", DataFormat = DataFormat.Default)]
         public string Organizer
         {
             get { return _Organizer; }
             set { _Organizer = value; }
         }

         /// <summary>
         /// CompetitionDate travels as text, not as a DateTime, so neither serializer does any date
         /// conversion.
         /// </summary>
         [DataMember(Order = 4, IsRequired = true)]
         [ProtoMember(4, IsRequired = true, Name = @"CompetitionDate", DataFormat = DataFormat.Default)]
         public string CompetitionDate
         {
             get { return _CompetitionDate; }
             set { _CompetitionDate = value; }
         }

         [DataMember(Order = 5, IsRequired = true)]
         [ProtoMember(5, IsRequired = true, Name = @"LicenseOwner", DataFormat = DataFormat.Default)]
         public string LicenseOwner
         {
             get { return _LicenseOwner; }
             set { _LicenseOwner = value; }
         }

         /// <summary>
         /// Like every member in these classes, it is marked required for both serializers even
         /// though nothing in the class checks the value.
         /// </summary>
         [DataMember(Order = 6, IsRequired = true)]
         [ProtoMember(6, IsRequired = true, Name = @"RequestorsEmailAddress", DataFormat = DataFormat.Default)]
         public string RequestorsEmailAddress
         {
             get { return _RequestorsEmailAddress; }
             set { _RequestorsEmailAddress = value; }
         }
         private IExtension extensionObject;

         /// <summary>
         /// Each class has its own extensionObject, so unknown fields are kept per instance and
         /// never shared between messages.
         /// </summary>
         IExtension IExtensible.GetExtensionObject(bool createIfMissing)
         { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
     }

     /// <summary>
     /// "GetCompetitionOfLiveId" proto buff -based method class
     /// </summary>
     [Serializable]
     [DataContract(Name = "GetCompetitionOfLiveIdRequest")]
     [ProtoContract(Name = "GetCompetitionOfLiveIdRequest")]
     public class GetCompetitionOfLiveIdRequest : IExtensible
     {
         /// <summary>
         /// The only member of this request: the Md5 string at tag 1.
         /// </summary>
         private string _Md5;
         [DataMember(Order = 1, IsRequired = true)]
         [ProtoMember(1, IsRequired = true, Name = @"Md5", DataFormat = DataFormat.Default)]
         public string Md5
         {
             get { return _Md5; }
             set { _Md5 = value; }
         }
         private IExtension extensionObject;

         IExtension IExtensible.GetExtensionObject(bool createIfMissing)
             { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
     }

     /// <summary>
     /// "SendCompetitionData" proto buff -based method class
     /// </summary>
     [Serializable]
     [DataContract(Name = "SendCompetitionDataRequest")]
     [ProtoContract(Name = "SendCompetitionDataRequest")]
     public class SendCompetitionDataRequest : IExtensible
     {
         private string _Md5;
         /// <summary>
         /// Its type comes from the alias at the top of the file,
         /// ObriRioLive.API.Models.LiveManagerCompetition, not from this namespace.
         /// </summary>
         private LiveManagerCompetition _Competition;

         /// <summary>
         /// Here ProtoMember is written before DataMember. Attribute order has no effect; only the
         /// tag and Order numbers decide the layout.
         /// </summary>
         [ProtoMember(1, IsRequired = true, Name = @"Md5", DataFormat = DataFormat.Default)]
         [DataMember(Order = 1, IsRequired = true)]
         public string Md5
         {
             get { return _Md5; }
             set { _Md5 = value; }
         }

         /// <summary>
         /// A nested object is written as an embedded message, so its type must carry its own
         /// contract for protobuf-net to serialize it.
         /// </summary>
         [ProtoMember(2, IsRequired = true, Name = @"Competition", DataFormat = DataFormat.Default)]
         [DataMember(Order = 2, IsRequired = true)]
         public LiveManagerCompetition Competition
         {
             get { return _Competition; }
             set { _Competition = value; }
         }
         private IExtension extensionObject;

         IExtension IExtensible.GetExtensionObject(bool createIfMissing)
         { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
     }

     /// <summary>
     /// "SendNewResult" proto buff -based method class
     /// </summary>
     [Serializable]
     [DataContract(Name = "SendNewResultRequest")]
     [ProtoContract(Name = "SendNewResultRequest")]
     public class SendNewResultRequest : IExtensible
     {
         /// <summary>
         /// From this class through SendNotificationMessageRequest each request has the same shape:
         /// Md5 at tag 1 and one payload object at tag 2.
         /// </summary>
         private string _Md5;
         private LiveManagerNewResult _ResultData;

         [DataMember(Order = 1, IsRequired = true)]
         [ProtoMember(1, IsRequired = true, Name = @"Md5", DataFormat = DataFormat.Default)]
         public string Md5
         {
             get { return _Md5; }
             set { _Md5 = value; }
         }

         /// <summary>
         /// The setter accepts any value, null included; nothing here checks the payload before it
         /// is serialized.
         /// </summary>
         [ProtoMember(2, IsRequired = true, Name = @"ResultData", DataFormat = DataFormat.Default)]
         [DataMember(Order = 2, IsRequired = true)]
         public LiveManagerNewResult ResultData
         {
             get { return _ResultData; }
             set { _ResultData = value; }
         }
         private IExtension extensionObject;

         IExtension IExtensible.GetExtensionObject(bool createIfMissing)
         { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
     }

     /// <summary>
     /// "SendNewSplitTime" proto buff -based method class
     /// </summary>
     [Serializable]
     [DataContract(Name = "SendNewSplitTimeRequest")]
     [ProtoContract(Name = "SendNewSplitTimeRequest")]
     public class SendNewSplitTimeRequest : IExtensible
     {
         private string _Md5;
         /// <summary>
         /// Only the payload type differs from SendNewResultRequest; the tag layout is identical.
         /// </summary>
         private LiveManagerNewSplitTime _SplitTime;

         [ProtoMember(1, IsRequired = true, Name = @"Md5", DataFormat = DataFormat.Default)]
         [DataMember(Order = 1, IsRequired = true)]
         public string Md5
         {
             get { return _Md5; }
             set { _Md5 = value; }
         }

         /// <summary>
         /// Order 2 and tag 2 describe the same position, so both wire formats place the payload
         /// after Md5.
         /// </summary>
         [DataMember(Order = 2, IsRequired = true)]
         [ProtoMember(2, IsRequired = true, Name = @"SplitTime", DataFormat = DataFormat.Default)]
         public LiveManagerNewSplitTime SplitTime
         {
             get { return _SplitTime; }
             set { _SplitTime = value; }
         }
         private IExtension extensionObject;

         IExtension IExtensible.GetExtensionObject(bool createIfMissing)
             { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
     }

     /// <summary>
     /// "SendStartTimeChange" proto buff -based method class
     /// </summary>
     [Serializable]
     [DataContract(Name = "SendStartTimeChangeRequest")]
     [ProtoContract(Name = "SendStartTimeChangeRequest")]
     public class SendStartTimeChangeRequest : IExtensible
     {
         private string _Md5;
         /// <summary>
         /// Payload at tag 2; the layout follows the same Md5-then-payload pattern as the other
         /// requests.
         /// </summary>
         private LiveManagerStartTimeChange _StartTimeChange;

         [ProtoMember(1, IsRequired = true, Name = @"Md5", DataFormat = DataFormat.Default)]
         [DataMember(Order = 1, IsRequired = true)]
         public string Md5
         {
             get { return _Md5; }
             set { _Md5 = value; }
         }

         /// <summary>
         /// Attributes here again put ProtoMember first; the numbers still match the DataMember
         /// Order.
         /// </summary>
         [ProtoMember(2, IsRequired = true, Name = @"StartTimeChange", DataFormat = DataFormat.Default)]
         [DataMember(Order = 2, IsRequired = true)]
         public LiveManagerStartTimeChange StartTimeChange
         {
             get { return _StartTimeChange; }
             set { _StartTimeChange = value; }
         }
         private IExtension extensionObject;

         IExtension IExtensible.GetExtensionObject(bool createIfMissing)
             { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
     }

     /// <summary>
     /// "SendPersonModify" proto buff -based method class
     /// </summary>
     [Serializable]
     [DataContract(Name = "SendPersonModifyRequest")]
     [ProtoContract(Name = "SendPersonModifyRequest")]
     public class SendPersonModifyRequest : IExtensible
     {
         private string _Md5;
         /// <summary>
         /// Payload type is LiveManagerCompetitorModify, even though the class and contract names
         /// say Person.
         /// </summary>
         private LiveManagerCompetitorModify _CompetitorModify;

         [ProtoMember(1, IsRequired = true, Name = @"Md5", DataFormat = DataFormat.Default)]
         [DataMember(Order = 1, IsRequired = true)]
         public string Md5
         {
             get { return _Md5; }
             set { _Md5 = value; }
         }

         /// <summary>
         /// Renaming the property would not change the protobuf tag, but the Name in both
         /// attributes is also part of each contract.
         /// </summary>
         [ProtoMember(2, IsRequired = true, Name = @"CompetitorModify", DataFormat = DataFormat.Default)]
         [DataMember(Order = 2, IsRequired = true)]
         public LiveManagerCompetitorModify CompetitorModify
         {
             get { return _CompetitorModify; }
             set { _CompetitorModify = value; }
         }
         private IExtension extensionObject;

         IExtension IExtensible.GetExtensionObject(bool createIfMissing)
             { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
     }

     /// <summary>
     /// "SendNewCompetitor" proto buff -based method class
     /// </summary>
     [Serializable]
     [DataContract(Name = "SendNewCompetitorRequest")]
     [ProtoContract(Name = "SendNewCompetitorRequest")]
     public class SendNewCompetitorRequest : IExtensible
     {
         private string _Md5;
         /// <summary>
         /// Same two-field layout; the payload here is a LiveManagerNewCompetitor.
         /// </summary>
         private LiveManagerNewCompetitor _NewCompetitor;

         [DataMember(Order = 1, IsRequired = true)]
         [ProtoMember(1, IsRequired = true, Name = @"Md5", DataFormat = DataFormat.Default)]
         public string Md5
         {
             get { return _Md5; }
             set { _Md5 = value; }
         }

         [DataMember(Order = 2, IsRequired = true)]
         [ProtoMember(2, IsRequired = true, Name = @"NewCompetitor", DataFormat = DataFormat.Default)]
         public LiveManagerNewCompetitor NewCompetitor
         {
             get { return _NewCompetitor; }
             set { _NewCompetitor = value; }
         }
         private IExtension extensionObject;

         IExtension IExtensible.GetExtensionObject(bool createIfMissing)
             { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
     }

     /// <summary>
     /// "SendCatOrCourseChange" proto buff -based method class
     /// </summary>
     [Serializable]
     [DataContract(Name = "SendCatOrCourseChangeRequest")]
     [ProtoContract(Name = "SendCatOrCourseChangeRequest")]
     public class SendCatOrCourseChangeRequest : IExtensible
     {
         private string _Md5;
         /// <summary>
         /// Payload type is LiveManagerCategoryOrCourseChange, stored under the member name
         /// CatOrCourseChange in both contracts.
         /// </summary>
         private LiveManagerCategoryOrCourseChange _CatOrCourseChange;

         [DataMember(Order = 1, IsRequired = true)]
         [ProtoMember(1, IsRequired = true, Name = @"Md5", DataFormat = DataFormat.Default)]
         public string Md5
         {
             get { return _Md5; }
             set { _Md5 = value; }
         }

         [DataMember(Order = 2, IsRequired = true)]
         [ProtoMember(2, IsRequired = true, Name = @"CatOrCourseChange", DataFormat = DataFormat.Default)]
         public LiveManagerCategoryOrCourseChange CatOrCourseChange
         {
             get { return _CatOrCourseChange; }
             set { _CatOrCourseChange = value; }
         }
         private IExtension extensionObject;

         IExtension IExtensible.GetExtensionObject(bool createIfMissing)
             { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
     }

     /// <summary>
     /// "SendNotificationMessage" proto buff -based method class
     /// </summary>
     [Serializable]
     [DataContract(Name = "SendNotificationMessageRequest")]
     [ProtoContract(Name = "SendNotificationMessageRequest")]
     public class SendNotificationMessageRequest : IExtensible
     {
         private string _Md5;
         /// <summary>
         /// The last request that uses the Md5-and-payload layout.
         /// </summary>
         private LiveManagerNotificationMessage _NotificationMessage;

         [DataMember(Order = 1, IsRequired = true)]
         [ProtoMember(1, IsRequired = true, Name = @"Md5", DataFormat = DataFormat.Default)]
         public string Md5
         {
             get { return _Md5; }
             set { _Md5 = value; }
         }

         /// <summary>
         /// Tag 2 holds the LiveManagerNotificationMessage; like every payload, it is written as a
         /// nested message.
         /// </summary>
         [ProtoMember(2, IsRequired = true, Name = @"NotificationMessage", DataFormat = DataFormat.Default)]
         [DataMember(Order = 2, IsRequired = true)]
         public LiveManagerNotificationMessage NotificationMessage
         {
             get { return _NotificationMessage; }
             set { _NotificationMessage = value; }
         }
         private IExtension extensionObject;

         IExtension IExtensible.GetExtensionObject(bool createIfMissing)
             { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
     }

     /// <summary>
     /// Unlike the other requests, this one holds four flat fields, Md5, Type, FileName and
     /// ShowTime, at tags 1 to 4, with no nested object.
     /// </summary>
     [Serializable]
     [DataContract(Name = "UpdateFileShowingTimeRequest")]
     [ProtoContract(Name = "UpdateFileShowingTimeRequest")]
     public class UpdateFileShowingTimeRequest : IExtensible
     {
         private string _Md5;
         /// <summary>
         /// Held as a plain int rather than an enum, so any integer is accepted and sent as it is.
         /// </summary>
         private int _Type;
         private string _FileName;
         private string _ShowTime;

         [DataMember(Order = 1, IsRequired = true)]
         [ProtoMember(1, IsRequired = true, Name = @"Md5", DataFormat = DataFormat.Default)]
         public string Md5
         {
             get { return _Md5; }
             set { _Md5 = value; }
         }

         /// <summary>
         /// TwosComplement writes the int as a plain varint; a negative value would take ten bytes
         /// on the wire.
         /// </summary>
         [DataMember(Order = 2, IsRequired = true)]
         [ProtoMember(2, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
         public int Type
         {
             get { return _Type; }
             set { _Type = value; }
         }

         /// <summary>
         /// The file name is plain text; nothing here requires it to be a path or a bare name.
         /// </summary>
         [ProtoMember(3, IsRequired = true, Name = @"FileName", DataFormat = DataFormat.Default)]
         [DataMember(Order = 3, IsRequired = true)]
         public string FileName
         {
             get { return _FileName; }
             set { _FileName = value; }
         }

         /// <summary>
         /// ShowTime is text like CompetitionDate, so its format is set by whoever fills it.
         /// </summary>
         [DataMember(Order = 4, IsRequired = true)]
         [ProtoMember(4, IsRequired = true, Name = @"ShowTime", DataFormat = DataFormat.Default)]
         public string ShowTime
         {
             get { return _ShowTime; }
             set { _ShowTime = value; }
         }
         private IExtension extensionObject;

         /// <summary>
         /// With createIfMissing true, protobuf-net's Extensible helper creates the extension on
         /// first use and stores it in extensionObject through the ref argument.
         /// </summary>
         IExtension IExtensible.GetExtensionObject(bool createIfMissing)
             { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
     }
    #endregion
}
