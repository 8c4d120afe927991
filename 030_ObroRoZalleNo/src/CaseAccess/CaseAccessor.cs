/*
 * Binds a COM case file to an XCase object model. The constructor can first have a licensed COM
 * accessor expand a case file whose XML is empty, then parses the XML into XCase or starts a blank
 * XCase. Synchronize goes the other way: it stamps the originator time, pushes data from a case
 * entity into XCase, writes the serialized XML back to the case file and replaces all attachments.
 * The other members give 1-based access to the same case file's device episodes and attachments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;
using ObroRo.CSS.ToolBox.ComHelpers;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.Interop.CaseAccess;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using DeviceEpisode = ObroRo.Interop.CaseAndDeviceFile.DeviceEpisode;
using DeviceEpisodeClass = ObroRo.Interop.CaseAndDeviceFile.DeviceEpisodeClass;
using IDeviceEpisode = ObroRo.Interop.LifenetInterfaceDefs.IDeviceEpisode;
using AttachmentType = ObroRo.Interop.LifenetInterfaceDefs.AttachmentType;
using ILNCaseFile = ObroRo.Interop.LifenetInterfaceDefs.ILNCaseFile;
using ILNCaseFileAttachment = ObroRo.Interop.LifenetInterfaceDefs.ILNCaseFileAttachment;
using IReport = ObroRo.Interop.LifenetInterfaceDefs.IReport;
using ReportType = ObroRo.Interop.LifenetInterfaceDefs.ReportType;

namespace ObroRo.ZalleNo.CaseAccess
{
    internal sealed class CaseAccessor
    {
        private const string CaseAccessorLicenseKey = "<case-accessor-license-key>";

        private readonly ILNCaseFile _caseFile;

        /// <summary>
        /// If loadXml is false, or the XML is still empty after any expansion, the XCase is blank
        /// and is not read from the case file.
        /// </summary>
        internal CaseAccessor(ILNCaseFile caseFile, bool expandCaseXml, bool loadXml = true)
        {
            if (caseFile == null)
            {
                throw new ArgumentNullException("caseFile");
            }
            _caseFile = caseFile;

            if (expandCaseXml && String.IsNullOrEmpty(_caseFile.XML.Data))
            {
                ExpandCaseXml(caseFile);
            }

            if (loadXml && !String.IsNullOrEmpty(_caseFile.XML.Data))
            {
                XElement caseXml = LoadCaseXml(_caseFile, expandCaseXml);
                Case = new XCase(caseXml, this);
            }
            else
            {
                Case = new XCase(this);
            }
        }

        /// <summary>
        /// Throws CaseXmlException when the root is not LifeNetCase, or when the XML is not
        /// expanded and expand is false. With expand true it expands once and calls itself with
        /// expand false, so a second unexpanded result throws instead of looping.
        /// </summary>
        private static XElement LoadCaseXml(ILNCaseFile caseFile, bool expand)
        {
            XDocument doc = XDocument.Parse(caseFile.XML.Data);
            XElement rootElement = doc.Root;
            if ((rootElement == null) || (rootElement.Name != "LifeNetCase"))
            {
                throw new CaseXmlException(String.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.RequiredElementMissing,"LifeNetCase"));
            }
            if (!XCase.IsCaseXmlExpanded(rootElement))
            {
                if (!expand)
                {
                    throw new CaseXmlException(NonLocalizableStrings.CaseXmlIsNotExpandedError);
                }
                ExpandCaseXml(caseFile);
                return LoadCaseXml(caseFile, false);
            }

            return rootElement;
        }

        /// <summary>
        /// Loads the case file into a COM accessor and saves it back; the using block disposes the
        /// wrapper after the save, and LoadCaseXml reads caseFile.XML.Data again afterwards.
        /// </summary>
        private static void ExpandCaseXml(ILNCaseFile caseFile)
        {
            using (var caseAccessor = new DisposableCom<ICaseAccessor>(
                LicensedComHelper.CreateInstance<ICaseAccessor>(typeof(CaseAccessorClass).GUID, CaseAccessorLicenseKey)))
            {
                caseAccessor.Value.Load(caseFile);
                caseAccessor.Value.Save();
            }
        }

        public ILNCaseFile CaseFile
        {
            get { return _caseFile; }
        }

        public XCase Case { get; private set; }

        #region Attachments Operations

        /// <summary>
        /// episodeIndex is 1-based; for example with 2 episodes, 0 and 3 throw
        /// IndexOutOfRangeException. The episode and report COM objects are wrapped so they are
        /// disposed when the method returns.
        /// </summary>
        public bool HasAudio(int episodeIndex)
        {
            if (episodeIndex < 1 || episodeIndex > _caseFile.DeviceEpisodes.Count)
            {
                throw new IndexOutOfRangeException();
            }
            using (var deviceEpisode = new DisposableCom<IDeviceEpisode>(_caseFile.DeviceEpisodes[episodeIndex]))
            {
                using (var report = new DisposableCom<IReport>(deviceEpisode.Value.Report()))
                {
                    // A REPORT_TYPE_AUDIT report always counts as having audio. A defibrillator report
                    // counts only when its status is AudioStatus_Available.
                    return ((report.Value.ReportType == ReportType.REPORT_TYPE_AUDIT) ||
                            ((report.Value.ReportType == ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE) &&
                             (report.Value.AudioStatus == Interop.LifenetInterfaceDefs.AudioStatus.AudioStatus_Available)));
                }
            }
        }
        /// <summary>
        /// Uses the same 1-based range as HasAudio but throws CaseFileException; the returned
        /// episode is not wrapped, so this method does not release it.
        /// </summary>
        public IDeviceEpisode GetDeviceEpisode(int reportKey)
        {
            if (reportKey < 1 || reportKey > _caseFile.DeviceEpisodes.Count)
            {
                throw new CaseFileException(String.Format(
                    CultureInfo.InvariantCulture, NonLocalizableStrings.DeviceEpisodeIndexOutOfRange, reportKey));
            }
            return _caseFile.DeviceEpisodes[reportKey];
        }

        public IEnumerable<ILNCaseFileAttachment> Attachments
        {
            // Cast is lazy, so the collection is read when the result is enumerated, not when the
            // property is read.
            get { return _caseFile.Attachments.Cast<ILNCaseFileAttachment>(); }
        }

        public ILNCaseFileAttachment GetAttachment(int index)
        {
            if (index < 1 || index > _caseFile.Attachments.Count)
            {
                throw new CaseFileException(String.Format(
                    CultureInfo.InvariantCulture, NonLocalizableStrings.DeviceEpisodeIndexOutOfRange, index));
            }

            return _caseFile.Attachments[index];
        }
        #endregion

        internal void ClearDeviceEpisodes()
        {
            // Removes from the highest index down so the indices not yet removed stay valid; with
            // 3 episodes it removes 3, then 2, then 1.
            for (int loop = _caseFile.DeviceEpisodes.Count; loop > 0; loop--)
            {
                _caseFile.DeviceEpisodes.RemoveByIndex(loop);
            }
        }

        internal int AddDeviceEpisode(IDeviceEpisode deviceEpisode)
        {
            // The episode is copied through a temporary file into a new DeviceEpisodeClass, so the
            // case file holds that new object rather than the one passed in.
            var tempFileService = ApplicationWideServices.Lookup<ITempFileService>();
            var tempFile = tempFileService.TempFileManager.GetRandomFileName();
            deviceEpisode.SaveCopyAs(tempFile, false);
            DeviceEpisode tempDeviceEpisode = new DeviceEpisodeClass();
            ((IFileBasedStorage)tempDeviceEpisode).LoadEx(tempFile, true, true);
            _caseFile.DeviceEpisodes.Add((IDeviceEpisode)tempDeviceEpisode);
            // Returns the count after the add; for example with 2 episodes already present it
            // returns 3.
            return _caseFile.DeviceEpisodes.Count;
        }

        public void Synchronize(ICaseEntity @case)
        {
            if (@case == null)
            {
                throw new ArgumentNullException("case");
            }

            // The timestamp and Case.Synchronize must run before serialization so the written XML
            // includes them; attachments are synced last.
            Case.Originator.TimeStamp.DateTime = DateTime.Now;
            Case.Synchronize(@case);
            string caseXmlData = Case.ToXmlElement().ToString();
            _caseFile.XML.Data = caseXmlData;
            SyncAttachments(@case);
        }

        private void SyncAttachments(ICaseEntity @case)
        {
            // Drops every existing attachment, highest index first as in ClearDeviceEpisodes, so
            // the case file ends up with just the entity's attachments.
            for (int i = _caseFile.Attachments.Count; i > 0; i--)
            {
                _caseFile.Attachments.RemoveByIndex(i);
            }

            foreach (ICaseAttachmentEntity attachment in @case.Attachments)
            {
                using (var stream = attachment.CreateAttachmentReference())
                {
                    var plainStream = stream.Value;
                    // Rewinds so the whole attachment is copied even if the stream was read
                    // before.
                    plainStream.Seek(0, System.IO.SeekOrigin.Begin);
                    var stream2 = new StreamAdapter(plainStream);
                    var newAttachment = _caseFile.Attachments.AddEx(attachment.DisplayedFileName, attachment.FileModificationTime, stream2);
                    newAttachment.Note = attachment.Note;
                }
            }
        }

        public void SetOriginatorInfo(string applicationName, Guid applicationId, Version applicationVersion)
        {
            Case.Originator.ApplicationName = applicationName;
            // Format "B" writes the GUID in braces with hyphens, the same form as
            // Constants.OriginatorLNRS.
            Case.Originator.ApplicationId = applicationId.ToString("B", CultureInfo.InvariantCulture);
            Case.Originator.Version = applicationVersion.ToString();
        }
    }
}
