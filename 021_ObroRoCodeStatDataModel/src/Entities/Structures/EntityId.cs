using System;
using System.Runtime.InteropServices;

using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;

namespace ObroRo.CodeStatDataModel.Entities.Structures
{
   /// <summary>
   /// This structure holds unique values assigned to one entity during its lifecycle.
   /// Runtime id - short term identifier, used to dinstinguish different instances in memory
   /// Persistent id - long term identifier, key in the database, value assigned by the file server, 0 if the entity doesn't exist in the file yet.
   /// </summary>
   [Guid("70E6AF8C-304B-438A-867F-FE05992FCF0D")]
   [ComVisible(true)]
   public struct EntityId : IEquatable<EntityId>
   {
      private readonly int _persistent;
      private readonly long _runtime;

      /// <summary>
      /// A persistent id without a runtime id is rejected, so every non-empty persistent id is
      /// paired with a runtime id. Both parts empty is allowed.
      /// </summary>
      public EntityId(int persistent, long runtime)
      {
         if (persistent != Constants.EmptyPersistentEntityId && runtime == Constants.EmptyRuntimeEntityId)
            throw new ArgumentOutOfRangeException("persistent");

         _persistent = persistent;
         _runtime = runtime;
      }

      /// <summary>
      /// Creates new id with new RuntimeId and with no persistent id.
      /// </summary>
      /// <returns></returns>
      public static EntityId GenerateNew()
      {
         return GenerateNew(Constants.EmptyPersistentEntityId);
      }

      /// <summary>
      /// Creates new id with new RuntimeId and with given persistent id.
      /// </summary>
      /// <param name="persistentId"></param>
      /// <returns></returns>
      public static EntityId GenerateNew(int persistentId)
      {
         return new EntityId(persistentId, EntityIdGenerator.GenerateRuntimeId());
      }

      /// <summary>
      /// Both parts are empty, which passes the constructor check because the persistent id is
      /// empty as well.
      /// </summary>
      public static readonly EntityId Empty = new EntityId(Constants.EmptyPersistentEntityId, Constants.EmptyRuntimeEntityId);

      public int Persistent
      {
         get { return _persistent; }
      }

      public long Runtime
      {
         get { return _runtime; }
      }

      /// <summary>
      /// Only the runtime part is checked, because the constructor never lets an empty runtime id
      /// carry a persistent id.
      /// </summary>
      public bool IsEmpty()
      {
         return _runtime == Constants.EmptyRuntimeEntityId;
      }

      /// <summary>
      /// Returns copy of this id, with empty persistent id (runtime id is preserved)
      /// </summary>
      public EntityId ToRuntimeOnlyId()
      {
         // The result still equals this id, since equality looks only at the runtime part.
         return new EntityId(Constants.EmptyPersistentEntityId, _runtime);
      }

      public override string ToString()
      {
         return string.Format("[{0}, {1}]", _persistent, _runtime);
      }

      public override bool Equals(object obj)
      {
         if (ReferenceEquals(null, obj) || obj.GetType() != typeof(EntityId))
            return false;

         return Equals((EntityId) obj);
      }

      /// <summary>
      /// Identity is the runtime id alone. Two ids with the same runtime id and different
      /// persistent ids are equal and hash alike, so a dictionary keyed by EntityId keeps finding
      /// an entity after its persistent id is assigned.
      /// </summary>
      public bool Equals(EntityId other)
      {
         return (_runtime == other.Runtime);
      }

      public override int GetHashCode()
      {
         return _runtime.GetHashCode();
      }

      public static bool operator ==(EntityId left, EntityId right)
      {
         return left.Equals(right);
      }

      public static bool operator !=(EntityId left, EntityId right)
      {
         return !left.Equals(right);
      }

      public bool IsPersistentIdEmpty()
      {
         return (_persistent == Constants.EmptyPersistentEntityId);
      }
   }
}
