/*
 * Defines empty marker attributes BsonId, BsonRepresentation and BsonIgnore, and a BsonType enum
 * with one member. BsonRepresentation drops its argument, so the attributes store nothing.
 */
using System;

namespace ObriRioLive.API.Common
{
    class BsonId : Attribute
    {
        public BsonId() { }
    }
    class BsonRepresentation : Attribute
    {
        public BsonRepresentation(BsonType type) { }
    }
    class BsonIgnore : Attribute
    {
        public BsonIgnore() { }
    }
    public enum BsonType
    {
        ObjectId,
    }
}
