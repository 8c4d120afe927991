namespace ObroRo.SDK.CaseModel.DataModelProxy
{
  using System;

  using ObroRo.CodeStatDataModel.BusinessLogic;
  using ObroRo.CodeStatDataModel.Entities.Abstract;
  using ObroRo.SDK.Types;
  using ObroRo.SDK.Types.Extensions;

  /// <summary>
  /// Proxies the <see cref="IEventValueEntity"/>.
  /// </summary>
  internal class EventValueProxy : SdkEntityProxy<IEventValueEntity>, IEventValue
  {
    /// <summary>
    /// A read-only view of one event value. Every property reads through to the entity on each
    /// call, so nothing is cached.
    /// </summary>
    public EventValueProxy(ISdkEntity parent, IEventValueEntity entity)
      : base(parent, entity)
    {
    }

    public override string ToString()
    {
      // Produces text such as "Type = formatted value", using the formatted text rather than the
      // raw object.
      return string.Format("{0} = {1}", this.Type, this.FormattedValue);
    }

    /// <summary>
    ///   Gets the type
    /// </summary>
    public SdkEventValue Type
    {
      get
      {
        return this.Entity.Type.ToImportedType();
      }
    }

    /// <summary>
    ///   Gets the data type.
    /// </summary>
    public SdkEventValueDataType DataType
    {
      get
      {
        // The data type comes from the entity's template, not from the entity itself.
        return this.Entity.Template.DataType.ToImportedType();
      }
    }

    /// <summary>
    ///   Gets the value.
    /// </summary>
    public object Value
    {
      get
      {
        // Returns the entity's raw object unconverted. Its runtime type follows DataType.
        return this.Entity.Value;
      }
    }

    /// <summary>
    ///   Gets the formatted value.
    /// </summary>
    public string FormattedValue
    {
      get
      {
        return this.Entity.GetFormattedValue();
      }
    }
  }
}
