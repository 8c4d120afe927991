using System;
using System.Runtime.Serialization;

namespace ObroRo.CodeStatDataModel.Utils.Exceptions
{
    /// <summary>Thrown if an operation should lock an already locked <see cref = "IEntityWithLock" />-Object.</summary>
    [ Serializable ]
    public class EntityIsLockedException : DataModelException
    {
        /// <summary>Instantiate a new instance of the <see cref = "EntityIsLockedException" /> class.</summary>
        public EntityIsLockedException()
        {}

        /// <summary>Instantiate a new instance of the <see cref = "EntityIsLockedException" /> class.</summary>
        public EntityIsLockedException( String message ) : base( message )
        {}

        /// <summary>Instantiate a new instance of the <see cref = "EntityIsLockedException" /> class.</summary>
        public EntityIsLockedException( String message , Exception innerException ) : base( message , innerException )
        {}

        /// <summary>Instantiate a new instance of the <see cref = "EntityIsLockedException" /> class.</summary>
        protected EntityIsLockedException( SerializationInfo info , StreamingContext context ) : base( info , context )
        {}
    }
}
