/*
 * Prepares a case's recorded audio for playback. The constructor reads the device report's banner
 * text, audio status and audio stream. When audio is available, it writes the stream to a
 * temporary file whose extension depends on the stream's first bytes. It then writes a playlist
 * file that names that audio file and the banner. Both paths and the banner are fixed at
 * construction and exposed read-only; disposing deletes both temporary files, and a failure during
 * construction deletes them too before rethrowing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Security;
using System.Text;

using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Common.Presentation.Converters;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ComHelpers;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
    public class AudioPlayerContainerViewModel : ViewerContainerViewModel
    {
        /// <summary>
        /// Becomes true only after both the audio and playlist files are written. When the status
        /// reports no audio it stays false, and both path fields stay null.
        /// </summary>
        private readonly bool _isAudioAvailable;
        private readonly string _audioFilePath;
        private readonly string _playlistFilePath;
        private readonly string _bannerString;

        public AudioPlayerContainerViewModel( IRootContext rootContext,
                                              CaseDataAccessor caseAccessor,
                                              IReportEntity reportEntity,
                                              UIPropertyBag uiSettings )
            : base( rootContext, caseAccessor, reportEntity, uiSettings )
        {
            try
            {
                // The banner comes from the same report and is flattened to one line before the
                // status is checked, so it is set even when no audio exists.
                _bannerString = MultiLineToSingleLineConverter.Convert(AudioBannerParser.Parse(DeviceEpisode.Value.Report()).BannerText);

                var stream = (IStream)DeviceEpisode.Value.Report().AudioStream();

                var status = DeviceEpisode.Value.Report().AudioStatus;
                // There are three outcomes. Available with a stream writes the files; not
                // available leaves the instance without audio; any other status, or available with
                // a null stream, throws.
                if ( status == AudioStatus.AudioStatus_Available && stream != null )
                {
                    try
                    {
                        // One random base name serves both files. For example, base X gives X.WAV
                        // or X.MP3 for the audio and X.ASX for the playlist.
                        var basePath = ApplicationWideServices.Lookup<ITempFileService>().TempFileManager.GetRandomFileName();

                        _audioFilePath = string.Format( CultureInfo.InvariantCulture,
                                                        "{0}.{1}",
                                                        basePath,
                                                        GetFileExtensionByAudioStreamContent( stream ) );
                        _playlistFilePath = string.Format( CultureInfo.InvariantCulture, "{0}.ASX", basePath );

                        stream.SaveToFile( _audioFilePath );
                        // SavePlaylist reads _audioFilePath and _playlistFilePath, so both must be
                        // assigned before this call.
                        SavePlaylist();

                        _isAudioAvailable = true;
                    }
                    catch
                    {
                        // Removes whatever was already written, and the exception is rethrown. The
                        // outer catch then runs Dispose, which repeats the deletion without harm
                        // because files that no longer exist are skipped.
                        DeleteAudioFilesIfCreated();
                        throw;
                    }
                }
                else if ( status == AudioStatus.AudioStatus_NotAvailable )
                {
                    _isAudioAvailable = false;
                }
                else
                {
                    throw new ResuscitationSuiteException( LocalizableCaseViewStrings.AudioPlayerContainerViewTheAudioIsNotValid );
                }
            }
            catch
            {
                // Dispose is handed to DebugHelper.LogExceptions before the original exception is
                // rethrown, so a partly built instance still releases its files and base
                // resources.
                DebugHelper.LogExceptions( Dispose );
                throw;
            }
        }

        /// <summary>
        /// Picks the audio extension from the stream's first four bytes: the ASCII text RIFF yields
        /// WAV, and anything else yields MP3.
        /// </summary>
        private static string GetFileExtensionByAudioStreamContent( IStream stream )
        {
            var magicBytesBuffer = new byte[4];
            // Rewinds first so the check reads the start of the stream, wherever its position was
            // left.
            stream.SeekToBeginning();
            stream.ReadEx( magicBytesBuffer );

            switch ( Encoding.ASCII.GetString( magicBytesBuffer ) )
            {
                case "RIFF":
                    return "WAV";
                default:
                    return "MP3";
            }
        }

        /// <summary>
        /// The banner is flattened to one line and replaced by a localized text when empty. It goes
        /// into the template format string together with the audio path, and the result is written
        /// as UTF-8 bytes.
        /// </summary>
        private void SavePlaylist()
        {
            using ( var playlistFile = new FileStream( _playlistFilePath, FileMode.OpenOrCreate ) )
            {
                var bannerString = new MultiLineToSingleLineConverter().Convert(
                    _bannerString,
                    typeof( string ),
                    null,
                    CultureInfo.CurrentCulture ).ToString();

                if ( String.IsNullOrEmpty( bannerString ) )
                    bannerString = LocalizableCaseViewStrings.AudioPlayerContainerViewEmptyAudioBannerReplacement;

                // SecurityElement.Escape replaces XML-special characters such as < and & in the
                // banner before it enters the template.
                var content = string.Format( CultureInfo.InvariantCulture,
                                             NonLocalizableCaseViewStrings.AudioPlayerContainerViewAsxPlaylistTemplateFormatString,
                                             SecurityElement.Escape( bannerString ),
                                             _audioFilePath );

                var contentBytes = Encoding.UTF8.GetBytes( content );
                playlistFile.Write( contentBytes, 0, contentBytes.Length );
            }
        }

        protected override void Dispose( bool disposing )
        {
            // Calls after the first disposal return here at once.
            if ( IsDisposed )
                return;

            try
            {
                // Files are deleted only when disposing is true. The finally makes base.Dispose
                // run even if deletion throws.
                if ( disposing )
                {
                    DeleteAudioFilesIfCreated();
                }
            }
            finally
            {
                base.Dispose( disposing );
            }
        }

        private void DeleteAudioFilesIfCreated()
        {
            DeleteFileIfExists( _audioFilePath );
            DeleteFileIfExists( _playlistFilePath );
        }

        private static void DeleteFileIfExists( string filePath )
        {
            // Null or empty means the path was never assigned, for example when no audio was
            // available.
            if ( string.IsNullOrEmpty( filePath ) )
                return;

            if ( File.Exists( filePath ) )
            {
                try
                {
                    File.Delete( filePath );
                }
                catch ( Exception ex )
                {
                    // A file that cannot be deleted is logged, not thrown, so the other file is
                    // still attempted and Dispose continues.
                    ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogError( ex );
                }
            }
        }

        public string AudioFilePath
        {
            get { return _audioFilePath; }
        }

        public string PlaylistFilePath
        {
            get { return _playlistFilePath; }
        }

        public string BannerString
        {
            get { return _bannerString; }
        }

        public bool IsAudioAvailable
        {
            get { return _isAudioAvailable; }
        }
    }
}
