namespace ObroRo.SDK.CaseModel.DataModelProxy
{
  using System;
  using System.ComponentModel;

  using ObroRo.CodeStatDataModel.Abstract;
  using ObroRo.CodeStatDataModel.Entities.Abstract;

  /// <summary>
  /// Provides an <see cref="ISdkEntity"/> implementation that proxies all methods to the contained <see cref="IEntity"/>.
  /// </summary>
  /// <typeparam name="TDataModelEntity">
  /// Represents the type of the datamodel entity contained by this instance.
  /// </typeparam>
  internal abstract class SdkEntityProxy<TDataModelEntity> : ISdkEntity, IDataModelEntityProvider<TDataModelEntity>
    where TDataModelEntity : class, IEntity
  {
    private readonly TDataModelEntity _entity;

    private readonly ISdkEntity _parent;

    /// <summary>
    /// The entity is required and checked. The parent is stored as given and may be null.
    /// </summary>
    protected SdkEntityProxy(ISdkEntity parent, TDataModelEntity entity)
    {
      if (entity == null)
      {
        throw new ArgumentNullException("entity");
      }

      this._entity = entity;
      this._parent = parent;


    }

    #region Exposed properties and members

    protected TDataModelEntity Entity
    {
      get
      {
        return this._entity;
      }
    }
    #endregion

    #region Implementation of ISdkSaveable
    public bool IsChanged
    {
      get
      {
        // An entity that is not writable always reports no changes.
        var writableEntity = this._entity as IWritableEntity;
        return writableEntity != null && writableEntity.IsChanged();
      }
    }
    #endregion

    /// <summary>
    ///   Gets the parent.
    /// </summary>
    [Browsable(false)]
    public ISdkEntity Parent
    {
      get
      {
        return this._parent;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is writable.
    /// </summary>
    public bool IsWritable
    {
      get
      {
        var writableEntity = this._entity as IWritableEntity;
        // Both conditions are needed. The entity must support writing, and its tree must currently
        // be open for writing.
        return (writableEntity != null) && writableEntity.EntityTreeManager.IsOpenAsWritable;
      }
    }

    /// <summary>
    ///   Gets the entity.
    /// </summary>
    TDataModelEntity IDataModelEntityProvider<TDataModelEntity>.Entity
    {
      // Explicit implementation, so only callers holding IDataModelEntityProvider can reach the
      // wrapped entity. Subclasses use the protected Entity property instead.
      get
      {
        return this._entity;
      }
    }
  }
}
