/*
 * Handles case reads and deletes, and keeps the session's cached configuration (event providers,
 * field definitions, selection item lists and settings) in step with the database. Each public
 * Synchronize method passes its Internal worker to RunWithWrappingErrors, which calls it with a
 * connection, a session id and the options. Each worker first pushes local edits, deleting, then
 * updating, then adding where a collection tracks all three. Event providers, field definitions
 * and selection items are pushed inside an optional SQL transaction paired with a
 * TransactionContext of rollback commands. The worker then reloads the cached fields unless
 * DoNotReload is set and every push succeeded. GetSelectionItemList and Settings fill their caches
 * on first use through the same synchronization path.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataAccess.Helpers;
using ObroRo.CodeStatDataAccess.Helpers.Transaction;
using ObroRo.CodeStatDataAccess.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Exceptions;

namespace ObroRo.CodeStatDataAccess
{
  internal partial class DatabaseRepositorySession : IDatabaseRepositorySession
  {
    #region ICaseDataAccessor members

    public ICaseSummaryEntity LoadCaseSummary(int casePersistentId)
    {
      // The check runs before any database work; the actual read is delegated to LoadEntity with
      // the helper's case-summary reader.
      CheckAuthentication();

      return LoadEntity(this, casePersistentId, DatabaseHelper.GetCaseSummary);
    }

    /// <summary>
    /// Opens a connection of its own for this one query and closes it on exit, so it does not
    /// depend on any other open connection of the session.
    /// </summary>
    public void GetCaseCountByStatus(out int totalCaseCount, out int newCaseCount, out int needsAssistanceCaseCount)
    {
      CheckAuthentication();

      try
      {
        using (var connection = new SqlConnection(_connectionString))
        {
          connection.Open();

          DatabaseHelper.GetCaseCountByStatus(connection, LoggedUser.SessionId, out totalCaseCount, out newCaseCount,
                                              out needsAssistanceCaseCount);
        }
      }
      catch (DataModelException)
      {
        // Rethrown unchanged so that an error the helper already translated is not wrapped a
        // second time by the catch-all below as an unexpected error.
        throw;
      }
      catch (SqlException ex)
      {
        throw DatabaseHelper.ProcessSqlException(ex);
      }
      catch (Exception ex)
      {
        throw new DataModelException(LocalizableStrings.UnexpectedError, ex);
      }
    }

    /// <summary>
    /// Builds the case in memory only: there is no authentication check and no database call, and
    /// it has no persistent id until it is saved elsewhere.
    /// </summary>
    public ICaseEntity CreateNewCase()
    {
      return new CaseEntity(new GenericEntityTreeManager(this, true)) {Status = CaseStatus.New};
    }

    public void DeleteCase(int casePersistentId)
    {
      CheckAuthentication();

      try
      {
        CaseInfo caseInfo;
        IPermanentId[] recordIds = null;
        using (var connection = new SqlConnection(_connectionString))
        {
          connection.Open();
          // Record ids are gathered before the delete runs, while the case still exists, and only
          // when the logging policy asks for patient-data access to be logged; otherwise recordIds
          // stays null.
          if ((_loggingPolicy & EventLoggingPolicy.LogPatientDataAccess) != 0)
            recordIds = ListRecordIds(casePersistentId);
          using (SqlTransaction transaction = connection.BeginTransaction())
          {
            // If DeleteCase throws, the transaction is disposed without Commit and SqlTransaction
            // rolls the delete back.
            caseInfo = DatabaseHelper.DeleteCase(transaction, LoggedUser.SessionId, casePersistentId);
            transaction.Commit();
          }
        }
        // Raised only after the commit and after the connection is closed, so handlers are
        // notified of a delete that is already stored.
        InvokeCaseDeleted(casePersistentId, caseInfo, recordIds);
      }
      catch (DataModelException)
      {
        throw;
      }
      catch (SqlException ex)
      {
        throw DatabaseHelper.ProcessSqlException(ex);
      }
      catch (Exception ex)
      {
        throw new DataModelException(LocalizableStrings.UnexpectedError, ex);
      }
    }

    #endregion ICaseDataAccessor members

    #region IDatabaseConfigurationAccessor members

    public ISelectionItemList GetSelectionItemList(SelectionItemCategory category)
    {
      SelectionItemList selectionItemList;
      // Lists are cached per category for the lifetime of the session.
      if (_selectionItems.TryGetValue(category, out selectionItemList))
        return selectionItemList;

      // This is the first time this selection item list is requested.
      SynchronizeSelectionItemList(category, SynchronizationOptions.Default);
      // On a miss the reload branch of InternalSynchronizeSelectionItemList runs with no list in
      // the cache and stores a new one under this category, which this indexer then reads.
      return _selectionItems[category];
    }

    #endregion IDatabaseConfigurationAccessor members

    #region IConfigurationAccessor members

    public ISettingsEntity Settings
    {
      get
      {
        // _settings stays null until the first synchronization loads it.
        if (_settings == null)
          SynchronizeSettings(SynchronizationOptions.Default);
        return _settings;
      }
    }

    #endregion IConfigurationAccessor members

    #region synchronization methods

    public void SynchronizeProviders(SynchronizationOptions options)
    {
      RunWithWrappingErrors(options, InternalSynchronizeProviders);
    }

    private void InternalSynchronizeProviders(SqlConnection connection, IPermanentId sessionId, SynchronizationOptions options)
    {
      // Becomes false if any single entity fails while OnErrorRejectLocalChanges is set; that
      // failure then forces a reload even when DoNotReload was requested.
      bool ok = true;

      // Push changes to the database.
      if (_eventProviders != null && _eventProviders.IsChanged() && (options & SynchronizationOptions.RejectChanges) == 0)
      {
        CheckAuthentication();
        SqlTransaction sqlTransaction = null;
        TransactionContext context = null;
        // With NoTransaction both stay null: using on null is a no-op in C#, helper calls run
        // outside a transaction, and no rollback commands are recorded.
        if ((options & SynchronizationOptions.NoTransaction) == 0)
        {
          sqlTransaction = connection.BeginTransaction();
          context = new TransactionContext();
        }
        using (sqlTransaction)
        using (context)
        {
          // Deleted items without a persistent id were never stored, so there is no row to delete.
          foreach (IEventProviderEntity entity in _eventProviders.DeletedItems.Where(x => !x.Id.IsPersistentIdEmpty()))
          {
            ok &= TrySynchronizeConfigurationEntity(connection, sqlTransaction, sessionId, context, entity, options, DatabaseHelper.DeleteEventProvider);
          }
          // Only stored providers whose own fields or Name changed are updated; new providers are
          // written once, through AddedItems.
          foreach (IEventProviderEntity entity in _eventProviders
                                                    .Where(x => !x.Id.IsPersistentIdEmpty() && (x.IsEntityDirty() || x.Name.IsEntityDirty())))
          {
            ok &= TrySynchronizeConfigurationEntity(connection, sqlTransaction, sessionId, context, entity, options, DatabaseHelper.UpdateEventProvider);
          }
          foreach (IEventProviderEntity entity in _eventProviders.AddedItems)
          {
            ok &= TrySynchronizeConfigurationEntity(connection, sqlTransaction, sessionId, context, entity, options, DatabaseHelper.AddEventProvider);
          }
          // The transaction commits even when ok is false, so items that succeeded stay stored
          // while the failed ones are dropped by the reload.
          if (context != null)
          {
            sqlTransaction.Commit();
            context.Commit();
          }
        }
        // The change tracking is cleared only when every item was written.
        if (ok)
          _eventProviders.MarkAsSaved();
      }

      // Retrieve changes from the database.
      if (!ok || (options & SynchronizationOptions.DoNotReload) == 0)
      {
        CheckAuthentication();
        // The tree manager's flag comes from ReadWrite authorization here, whereas field
        // definitions and settings use Administrator.
        _eventProviders = DatabaseHelper.ListEventProviders(connection, sessionId, new GenericEntityTreeManager(this, IsAuthorized(DatabaseAccessLevel.ReadWrite)));
      }
    }

    public void SynchronizeFieldDefinitions(SynchronizationOptions options)
    {
      RunWithWrappingErrors(options, InternalSynchronizeFieldDefinitions);
    }

    private void InternalSynchronizeFieldDefinitions(SqlConnection connection, IPermanentId sessionId, SynchronizationOptions options)
    {
      bool ok = true;

      // Push changes to the database.
      
      if ((options & SynchronizationOptions.RejectChanges) == 0)
      {
        CheckAuthentication();
        SqlTransaction sqlTransaction = null;
        TransactionContext context = null;
        if ((options & SynchronizationOptions.NoTransaction) == 0)
        {
          sqlTransaction = connection.BeginTransaction();
          context = new TransactionContext();
        }
        using (sqlTransaction)
        using (context)
        {
          // Field definitions are only updated here; no add or delete path exists for them.
          foreach (KeyValuePair<DataEntryField, ICustomFieldDefinitionEntity> pair in _customFieldDefinitions
                                                                                        .Where(x => x.Value.IsChanged()))
          {
            ok &= TrySynchronizeConfigurationEntity(connection, sqlTransaction, sessionId, context, pair.Value, options, DatabaseHelper.UpdateCustomFieldDefinition);
          }
          foreach (KeyValuePair<DataEntryField, IPredefinedFieldDefinitionEntity> pair in _predefinedFieldDefinitions
                                                                                            .Where(x => x.Value.IsChanged()))
          {
            ok &= TrySynchronizeConfigurationEntity(connection, sqlTransaction, sessionId, context, pair.Value, options, DatabaseHelper.UpdatePredefinedFieldDefinition);
          }
          if (context != null)
          {
            sqlTransaction.Commit();
            context.Commit();
          }
        }
      }

      // Retrieve changes from the database.
      
      if (!ok || (options & SynchronizationOptions.DoNotReload) == 0)
      {
        CheckAuthentication();
        IEnumerable<ICustomFieldDefinitionEntity> customFieldDefinitionEntities =
          DatabaseHelper.ListCustomFieldDefinitions(connection, sessionId, new GenericEntityTreeManager(this, IsAuthorized(DatabaseAccessLevel.Administrator)));
        IEnumerable<IPredefinedFieldDefinitionEntity> predefinedFieldDefinitionEntities =
          DatabaseHelper.ListPredefinedFieldDefinitions(connection, sessionId, new GenericEntityTreeManager(this, IsAuthorized(DatabaseAccessLevel.Administrator)));
        // The same dictionary instances are cleared and refilled, keyed by FieldId, so a later
        // entry with an equal FieldId replaces an earlier one.
        _customFieldDefinitions.Clear();
        foreach (ICustomFieldDefinitionEntity definition in customFieldDefinitionEntities)
        {
          _customFieldDefinitions[definition.FieldId] = definition;
        }
        _predefinedFieldDefinitions.Clear();
        foreach (IPredefinedFieldDefinitionEntity definition in predefinedFieldDefinitionEntities)
        {
          _predefinedFieldDefinitions[definition.FieldId] = definition;
        }
      }
    }

    public void SynchronizeSelectionItemList(SelectionItemCategory category, SynchronizationOptions options)
    {
      RunWithWrappingErrors(category, options, InternalSynchronizeSelectionItemList);
    }

    private void InternalSynchronizeSelectionItemList(SqlConnection connection, IPermanentId sessionId, SelectionItemCategory category, SynchronizationOptions options)
    {
      bool ok = true;

      // Push changes to the database.

      SelectionItemList selectionItemList;
      // The list may be absent for this category; then nothing is pushed and the reload below
      // creates it.
      _selectionItems.TryGetValue(category, out selectionItemList);

      if (selectionItemList!=null && selectionItemList.IsChanged() && (options & SynchronizationOptions.RejectChanges) == 0)
      {
        CheckAuthentication();
        SqlTransaction sqlTransaction = null;
        TransactionContext context = null;
        if ((options & SynchronizationOptions.NoTransaction) == 0)
        {
          sqlTransaction = connection.BeginTransaction();
          context = new TransactionContext();
        }
        using (sqlTransaction)
        using (context)
        {
          foreach (ISelectionItemEntity entity in selectionItemList.DeletedItems.Where(x => !x.Id.IsPersistentIdEmpty()))
          {
            ok &= TrySynchronizeConfigurationEntity(connection, sqlTransaction, sessionId, context, entity, options, DatabaseHelper.DeleteSelectionItem);
          }
          foreach (ISelectionItemEntity entity in selectionItemList
                                                    .Where(x => !x.Id.IsPersistentIdEmpty() && x.IsEntityDirty()))
          {
            ok &= TrySynchronizeConfigurationEntity(connection, sqlTransaction, sessionId, context, entity, options, DatabaseHelper.UpdateSelectionItem);
          }
          foreach (ISelectionItemEntity entity in selectionItemList.AddedItems)
          {
            ok &= TrySynchronizeConfigurationEntity(connection, sqlTransaction, sessionId, context, entity, options, DatabaseHelper.AddSelectionItem);
          }
          if (context != null)
          {
            sqlTransaction.Commit();
            context.Commit();
          }
        }
        // Marked as saved only when every item succeeded.
        if (ok)
          selectionItemList.MarkAsSaved();
      }

      // Retrieve changes from the database.
      if (!ok || (options & SynchronizationOptions.DoNotReload) == 0)
      {
        CheckAuthentication();
        // The existing list object is passed to ReloadSelectionItems rather than replaced, so the
        // instance returned earlier by GetSelectionItemList stays the cached one.
        if (selectionItemList == null)
          _selectionItems[category] = DatabaseHelper.ListSelectionItems(connection, sessionId, new GenericEntityTreeManager(this, IsAuthorized(DatabaseAccessLevel.ReadWrite)), category);
        else
          DatabaseHelper.ReloadSelectionItems(connection, sessionId, selectionItemList);
      }
    }

    public void SynchronizeSettings(SynchronizationOptions options)
    {
      RunWithWrappingErrors(options, InternalSynchronizeSettings);
    }

    private void InternalSynchronizeSettings(SqlConnection connection, IPermanentId sessionId, SynchronizationOptions options)
    {
      bool ok = true;

      // Push changes to the database.
      
      if (_settings != null && _settings.IsEntityDirty() && (options & SynchronizationOptions.RejectChanges) == 0)
      {
        CheckAuthentication();
        // Settings are a single entity and use the overload without transaction or rollback
        // context, so a failure is not undone on the entity; ok is assigned, not combined, because
        // there is only one write.
        ok = TrySynchronizeConfigurationEntity(connection, sessionId, _settings, options, DatabaseHelper.UpdateSettings);
      }

      // Retrieve changes from the database.
      
      if (!ok || (options & SynchronizationOptions.DoNotReload) == 0)
      {
        CheckAuthentication();
        // The result replaces _settings outright.
        _settings = DatabaseHelper.GetSettings(connection, sessionId, new GenericEntityTreeManager(this, IsAuthorized(DatabaseAccessLevel.Administrator)));
      }
    }

    /// <summary>
    /// Adapts a helper that takes no transaction to the general overload, passing a null
    /// transaction and a null context so no rollback commands are pushed.
    /// </summary>
    private static bool TrySynchronizeConfigurationEntity<TEntity>(SqlConnection connection,
                                                                   IPermanentId sessionId,
                                                                   TEntity entity, SynchronizationOptions options,
                                                                   Action<SqlConnection, IPermanentId, TEntity> synchronize)
      where TEntity : IWritableEntity, IEntityWithRevision
    {
      return TrySynchronizeConfigurationEntity(connection, null, sessionId, null, entity, options,
                                              (c, t, id, e) => { synchronize(c, id, e); });
    }

    private static bool TrySynchronizeConfigurationEntity<TEntity>(SqlConnection connection,
                                                                   SqlTransaction transaction,
                                                                   IPermanentId sessionId,
                                                                   TransactionContext context,
                                                                   TEntity entity, SynchronizationOptions options,
                                                                   Action<SqlConnection, SqlTransaction, IPermanentId, TEntity> synchronize)
      where TEntity : IWritableEntity, IEntityWithRevision
    {
      // The rollback commands take the revision and id before the helper replaces them, so a
      // context disposed without Commit gives the entity back its earlier values.
      if (context != null)
      {
        context.PushCommand(new RollbackEntityRevisionCommand(entity));
        var entityWithId = entity as IEntityWithId;
        if (entityWithId != null)
          context.PushCommand(new RollbackEntityIdCommand(entityWithId));
      }

      try
      {
        // Returns true only when the helper completes; exceptions other than SqlException pass
        // through whatever the options say.
        synchronize(connection, transaction, sessionId, entity);
        return true;
      }
      catch (SqlException)
      {
        // With OnErrorRejectLocalChanges a failed item only gives false, and the caller reloads
        // the stored rows over the local changes; otherwise the error ends the synchronization.
        if ((options & SynchronizationOptions.OnErrorRejectLocalChanges) == 0)
          throw;
        return false;
      }
    }

    #endregion synchronization methods
  }
}
