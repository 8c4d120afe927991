/*
 * Describes the data entry form: for each of twenty fields it keeps whether the field is mandatory
 * and whether it is shown. The defaults come from a static table, and the constructor turns each
 * row into a DataEntryProperty that reads and writes its own values. The indexer finds a property
 * by field, enumeration follows table order, and Reload and Save forward to every property.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry
{
    internal class DataEntryPropertyList : SettingsBag, IDataEntryPropertyList
    {
        /// <summary>
        /// Row order sets the order callers get when enumerating. Six fields start mandatory and
        /// ten start shown, and every mandatory field is also shown: PatientId, for example, is
        /// both, while Phone is neither.
        /// </summary>
        private static readonly DataField[] DefaultDataEntryFields = new[]{
            //LN patient ID 1
            new DataField { Field = LNDataField.PatientId, Mandatory = true, Show = true },
            //LN incident ID 2
            new DataField { Field = LNDataField.IncidentId, Mandatory = true, Show = true },
            //LN location 3
            new DataField { Field = LNDataField.Location, Mandatory = false, Show = false },
            //LN location type 4
            new DataField { Field = LNDataField.LocationType, Mandatory = false, Show = false },
            //LN last name 5
            new DataField { Field = LNDataField.LastName, Mandatory = true, Show = true },
            //LN first name 6
            new DataField { Field = LNDataField.FirstName, Mandatory = false, Show = false },
            //LN middle initial 7
            new DataField { Field = LNDataField.MInitial, Mandatory = false, Show = false },
            //LN age 8
            new DataField { Field = LNDataField.Age, Mandatory = true, Show = true },
            //LN gender 9
            new DataField { Field = LNDataField.Sex, Mandatory = false, Show = true },
            //LN race 10
            new DataField { Field = LNDataField.Race, Mandatory = false, Show = true },
            //LN birth date 11
            new DataField { Field = LNDataField.BirthDate, Mandatory = true, Show = true },
            //LN phone 12
            new DataField { Field = LNDataField.Phone, Mandatory = false, Show = false },
            //LN responder 1 13
            new DataField { Field = LNDataField.Responder1, Mandatory = false, Show = false },
            //LN responder 2 14
            new DataField { Field = LNDataField.Responder2, Mandatory = false, Show = false },
            //LN customer responder 15
            new DataField { Field = LNDataField.CustResponse, Mandatory = false, Show = false },
            //LN customer patient info 16
            new DataField { Field = LNDataField.CustPatient, Mandatory = false, Show = false },
            //LN customer cardiac info 17
            new DataField { Field = LNDataField.CustCardiac, Mandatory = false, Show = false },
            //LN history 18
            new DataField { Field = LNDataField.History, Mandatory = false, Show = true },
            //LN comment 19
            new DataField { Field = LNDataField.Comment, Mandatory = true, Show = true },
            //LN device ID 20
            new DataField { Field = LNDataField.DeviceId, Mandatory = false, Show = true }
        };

        /// <summary>
        /// Sized to the table length, twenty, because the constructor adds exactly one property per
        /// row.
        /// </summary>
        private readonly List<DataEntryProperty> _dataEntryProperties = new List<DataEntryProperty>(DefaultDataEntryFields.Length);

        internal DataEntryPropertyList(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            // Every property receives this bag's own location rather than a sub-branch, so all
            // twenty share one storage branch.
            _dataEntryProperties.AddRange(DefaultDataEntryFields.Select(item => new DataEntryProperty(this, item, rootKey, location)));
        }

        public int Count { get { return _dataEntryProperties.Count; } }

        /// <summary>
        /// Lookup is by field value, not position; a field missing from the table yields the
        /// default result of FirstOrDefault.
        /// </summary>
        public IDataEntryProperty this[LNDataField idx] { get { return Find(idx); } }

        public IEnumerator GetEnumerator()
        {
            return _dataEntryProperties.GetEnumerator();
        }

        public override void Reload()
        {
            // Each property reloads its own values. The list itself is filled only in the
            // constructor, so reloading never adds or drops fields.
            _dataEntryProperties.ForEach(item => item.Reload());
        }

        public override void Save()
        {
            _dataEntryProperties.ForEach(item => item.Save());
        }

        private IDataEntryProperty Find(LNDataField dataField)
        {
            return _dataEntryProperties.FirstOrDefault(item => item.Field == dataField);
        }
    }
}
