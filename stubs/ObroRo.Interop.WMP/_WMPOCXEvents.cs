// Stand-in for ObroRo.Interop.WMP (interop of the Windows Media Player ActiveX control, not available here):
// the player's event interface, which the AxWindowsMediaPlayer wrapper's sink (023) implements.
namespace ObroRo.Interop.WMP
{
    /// <summary>
    /// Declares the player control's event callbacks as plain methods, so the stub fixes only the
    /// signatures an event sink has to implement; no COM dispatch ids or interop attributes are
    /// given here.
    /// </summary>
    public interface _WMPOCXEvents
    {
        void PlaylistCollectionPlaylistSetAsDeleted(string bstrPlaylistName, bool varfIsDeleted);
        void ModeChange(string modeName, bool newValue);
        void MediaError(object pMediaObject);
        void OpenPlaylistSwitch(object pItem);
        void DomainChange(string strDomain);
        void SwitchedToPlayerApplication();
        void SwitchedToControl();
        void PlayerDockedStateChange();
        void PlayerReconnect();
        void Click(short nButton, short nShiftState, int fX, int fY);
        void DoubleClick(short nButton, short nShiftState, int fX, int fY);
        void KeyDown(short nKeyCode, short nShiftState);
        void KeyPress(short nKeyAscii);
        void KeyUp(short nKeyCode, short nShiftState);
        void MouseDown(short nButton, short nShiftState, int fX, int fY);
        void MouseMove(short nButton, short nShiftState, int fX, int fY);
        void MouseUp(short nButton, short nShiftState, int fX, int fY);
        void DeviceConnect(IWMPSyncDevice pDevice);
        void DeviceDisconnect(IWMPSyncDevice pDevice);
        void DeviceStatusChange(IWMPSyncDevice pDevice, WMPDeviceStatus newStatus);
        void DeviceSyncStateChange(IWMPSyncDevice pDevice, WMPSyncState newState);
        void DeviceSyncError(IWMPSyncDevice pDevice, object pMedia);
        void CreatePartnershipComplete(IWMPSyncDevice pDevice, int hrResult);
        void OpenStateChange(int newState);
        void PlayStateChange(int newState);
        void AudioLanguageChange(int langID);
        void StatusChange();
        void ScriptCommand(string scType, string param);
        void NewStream();
        void Disconnect(int result);
        void Buffering(bool start);
        void Error();
        void Warning(int warningType, int param, string description);
        void EndOfStream(int result);
        void PositionChange(double oldPosition, double newPosition);
        void MarkerHit(int markerNum);
        void DurationUnitChange(int newDurationUnit);
        void CdromMediaChange(int cdromNum);
        void PlaylistChange(object playlist, WMPPlaylistChangeEventType change);
        void CurrentPlaylistChange(WMPPlaylistChangeEventType change);
        void CurrentPlaylistItemAvailable(string bstrItemName);
        void MediaChange(object item);
        void CurrentMediaItemAvailable(string bstrItemName);
        void CurrentItemChange(object pdispMedia);
        void MediaCollectionChange();
        void MediaCollectionAttributeStringAdded(string bstrAttribName, string bstrAttribVal);
        void MediaCollectionAttributeStringRemoved(string bstrAttribName, string bstrAttribVal);
        void MediaCollectionAttributeStringChanged(string bstrAttribName, string bstrOldAttribVal, string bstrNewAttribVal);
        void PlaylistCollectionChange();
        void PlaylistCollectionPlaylistAdded(string bstrPlaylistName);
        void PlaylistCollectionPlaylistRemoved(string bstrPlaylistName);
    }
}
