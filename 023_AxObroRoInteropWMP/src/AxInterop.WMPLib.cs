/*
 * Turns callbacks arriving on the _WMPOCXEvents interface into .NET-style calls on an
 * AxWindowsMediaPlayer. Each callback of AxWindowsMediaPlayerEventMulticaster copies its
 * arguments, unchanged and in order, into a new instance of the matching _WMPOCXEvents_*Event
 * class. A callback with no arguments gets a fresh System.EventArgs instead. Either object is
 * passed, with the parent control as sender, to one of that control's RaiseOn methods. The
 * argument classes only hold public fields filled by their constructors, and the delegates at the
 * end pair each one with an (object sender, e) handler signature. The multicaster keeps no state
 * besides the parent reference it gets at construction, so each callback works on its own, in
 * whatever order the caller sends them.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ObroRo.Interop.WMP;

namespace AxObroRo.Interop.WMP {
    /// <summary>
    /// Holds the playlist name and bool flag of a PlaylistCollectionPlaylistSetAsDeleted callback
    /// exactly as passed. The constructor checks nothing, so a null name reaches handlers as null.
    /// </summary>
    public class _WMPOCXEvents_PlaylistCollectionPlaylistSetAsDeletedEvent {
        public string   bstrPlaylistName ; 
        public bool		varfIsDeleted    ;
        public _WMPOCXEvents_PlaylistCollectionPlaylistSetAsDeletedEvent(string bstrPlaylistName, bool varfIsDeleted ) {
            this.bstrPlaylistName = bstrPlaylistName;
            this.varfIsDeleted    = varfIsDeleted;
        }
    }
    /// <summary>
    /// Carries a mode name and its new bool value from a ModeChange callback. The constructor only
    /// assigns, so a handler sees the same string reference the callback received.
    /// </summary>
    public class _WMPOCXEvents_ModeChangeEvent {
        public string	modeName	; 
        public bool		newValue	;
        public _WMPOCXEvents_ModeChangeEvent(string modeName, bool newValue ) {
            this.modeName = modeName;
            this.newValue = newValue;
        }
    }
    /// <summary>
    /// Wraps the single argument of MediaError, typed only as object. A handler must cast it to
    /// whatever interface it expects, and a null argument passes through unchanged.
    /// </summary>
    public class _WMPOCXEvents_MediaErrorEvent {
        public object	pMediaObject;
        public _WMPOCXEvents_MediaErrorEvent(object	pMediaObject ) {
            this.pMediaObject = pMediaObject;
        }
    }
    /// <summary>
    /// Wraps the object item given to OpenPlaylistSwitch. Like the other object-typed fields in
    /// this file, it is stored without casting or checking.
    /// </summary>
    public class _WMPOCXEvents_OpenPlaylistSwitchEvent {
        public object pItem;
        public _WMPOCXEvents_OpenPlaylistSwitchEvent(object pItem ) {
            this.pItem = pItem;
        }
    }
    /// <summary>
    /// Keeps the domain string from a DomainChange callback as received, including null or empty
    /// values.
    /// </summary>
    public class _WMPOCXEvents_DomainChangeEvent {
        public string strDomain;
        public _WMPOCXEvents_DomainChangeEvent(string strDomain ) {
            this.strDomain = strDomain;
        }
    }
    /// <summary>
    /// Keeps button and shift state as short and position as int, the same widths the Click
    /// callback declares, so nothing is narrowed or widened on the way. For example, Click(1, 0,
    /// 10, 20) yields nButton 1, nShiftState 0, fX 10, fY 20.
    /// </summary>
    public class _WMPOCXEvents_ClickEvent {
        public short  nButton;
        public short  nShiftState;
        public int fX;
        public int fY;
        /// <summary>
        /// fX and fY share the type int, so swapping them at a call site compiles without warning.
        /// Argument order has to match field order by hand.
        /// </summary>
        public _WMPOCXEvents_ClickEvent(short nButton, short nShiftState, int fX, int fY ) {
            this.nButton     = nButton;
            this.nShiftState = nShiftState;
            this.fX = fX;
            this.fY = fY;
        }
    }
    /// <summary>
    /// Has the same four fields, types and order as _WMPOCXEvents_ClickEvent, but it is a separate
    /// class with no shared base. A handler written for one cannot take the other.
    /// </summary>
    public class _WMPOCXEvents_DoubleClickEvent {
        public short  nButton;
        public short  nShiftState;
        public int fX;
        public int fY;
        public _WMPOCXEvents_DoubleClickEvent(short nButton, short nShiftState, int fX, int fY ) {
            this.nButton     = nButton;
            this.nShiftState = nShiftState;
            this.fX = fX;
            this.fY = fY;
        }
    }
    /// <summary>
    /// Pairs a key code with a shift state, both short. _WMPOCXEvents_KeyUpEvent has the identical
    /// shape, yet the two types are distinct and not interchangeable.
    /// </summary>
    public class _WMPOCXEvents_KeyDownEvent {
        public short  nKeyCode;
        public short  nShiftState;
        public _WMPOCXEvents_KeyDownEvent(short nKeyCode, short nShiftState ) {
            this.nKeyCode    = nKeyCode;
            this.nShiftState = nShiftState;
        }
    }
    /// <summary>
    /// Holds only the short key value from a KeyPress callback, with no shift state, unlike the
    /// KeyDown and KeyUp holders.
    /// </summary>
    public class _WMPOCXEvents_KeyPressEvent {
        public short  nKeyAscii;
        public _WMPOCXEvents_KeyPressEvent(short nKeyAscii ) {
            this.nKeyAscii    = nKeyAscii;
        }
    }
    /// <summary>
    /// Mirror of the KeyDown holder for key release. Both fields are copied straight from the KeyUp
    /// callback.
    /// </summary>
    public class _WMPOCXEvents_KeyUpEvent {
        public short  nKeyCode;
        public short  nShiftState;
        public _WMPOCXEvents_KeyUpEvent(short nKeyCode, short nShiftState ) {
            this.nKeyCode    = nKeyCode;
            this.nShiftState = nShiftState;
        }
    }
    /// <summary>
    /// Same button, shift and position layout as the click holders. It is filled from the MouseDown
    /// callback with no conversion of the coordinates.
    /// </summary>
    public class _WMPOCXEvents_MouseDownEvent {
        public short  nButton;
        public short  nShiftState;
        public int fX;
        public int fY;
        public _WMPOCXEvents_MouseDownEvent(short nButton, short nShiftState, int fX, int fY ) {
            this.nButton     = nButton;
            this.nShiftState = nShiftState;
            this.fX = fX;
            this.fY = fY;
        }
    }
    /// <summary>
    /// Built afresh on every MouseMove callback, so frequent moves create one object per call.
    /// </summary>
    public class _WMPOCXEvents_MouseMoveEvent {
        public short  nButton;
        public short  nShiftState;
        public int fX;
        public int fY;
        public _WMPOCXEvents_MouseMoveEvent(short nButton, short nShiftState, int fX, int fY ) {
            this.nButton     = nButton;
            this.nShiftState = nShiftState;
            this.fX = fX;
            this.fY = fY;
        }
    }
    /// <summary>
    /// Button, shift state and position from a MouseUp callback, stored in the order the callback
    /// lists them.
    /// </summary>
    public class _WMPOCXEvents_MouseUpEvent {
        public short  nButton;
        public short  nShiftState;
        public int fX;
        public int fY;
        public _WMPOCXEvents_MouseUpEvent(short nButton, short nShiftState, int fX, int fY ) {
            this.nButton     = nButton;
            this.nShiftState = nShiftState;
            this.fX = fX;
            this.fY = fY;
        }
    }
    /// <summary>
    /// Unlike the media arguments elsewhere, which are plain object, the device here keeps its
    /// IWMPSyncDevice type, so handlers can use it without a cast.
    /// </summary>
    public class _WMPOCXEvents_DeviceConnectEvent {
        public IWMPSyncDevice pDevice;
        public _WMPOCXEvents_DeviceConnectEvent(IWMPSyncDevice pDevice ) {
            this.pDevice = pDevice;
        }
    }
    /// <summary>
    /// Same single IWMPSyncDevice field as the connect holder, filled from DeviceDisconnect.
    /// </summary>
    public class _WMPOCXEvents_DeviceDisconnectEvent {
        public IWMPSyncDevice pDevice;
        public _WMPOCXEvents_DeviceDisconnectEvent(IWMPSyncDevice pDevice ) {
            this.pDevice = pDevice;
        }
    }
    /// <summary>
    /// Stores the WMPDeviceStatus value as given. No range check happens, so any value of the
    /// enum's underlying type can reach a handler.
    /// </summary>
    public class _WMPOCXEvents_DeviceStatusChangeEvent {
        public IWMPSyncDevice pDevice;
        public WMPDeviceStatus newStatus;
        public _WMPOCXEvents_DeviceStatusChangeEvent(IWMPSyncDevice pDevice, WMPDeviceStatus newStatus ) {
            this.pDevice   = pDevice;
            this.newStatus = newStatus;
        }
    }
    /// <summary>
    /// Pairs the device with a WMPSyncState value, both copied unchanged from
    /// DeviceSyncStateChange.
    /// </summary>
    public class _WMPOCXEvents_DeviceSyncStateChangeEvent {
        public IWMPSyncDevice pDevice;
        public WMPSyncState newState;
        public _WMPOCXEvents_DeviceSyncStateChangeEvent(IWMPSyncDevice pDevice, WMPSyncState newState ) {
            this.pDevice = pDevice;
            this.newState = newState;
        }
    }
    /// <summary>
    /// The device keeps its interface type, while the media argument stays a plain object that
    /// handlers must cast themselves.
    /// </summary>
    public class _WMPOCXEvents_DeviceSyncErrorEvent {
        public IWMPSyncDevice pDevice;
        public object pMedia;
        public _WMPOCXEvents_DeviceSyncErrorEvent(IWMPSyncDevice pDevice, object pMedia ) {
            this.pDevice = pDevice;
            this.pMedia  = pMedia;
        }
    }
    /// <summary>
    /// hrResult stays a raw int. Nothing here converts it into an exception or checks it, so
    /// handlers read the number directly.
    /// </summary>
    public class _WMPOCXEvents_CreatePartnershipCompleteEvent {
        public IWMPSyncDevice pDevice;
        public int hrResult;
        public _WMPOCXEvents_CreatePartnershipCompleteEvent(IWMPSyncDevice pDevice, int hrResult ) {
            this.pDevice  = pDevice;
            this.hrResult = hrResult;
        }
    }
    /// <summary>
    /// newState is a plain int rather than an enum, so handlers compare raw numbers. The
    /// PlayStateChange holder below works the same way.
    /// </summary>
    public class _WMPOCXEvents_OpenStateChangeEvent {
        public int newState;
        public _WMPOCXEvents_OpenStateChangeEvent(int newState ) {
            this.newState = newState;
        }
    }
    /// <summary>
    /// Single int copied from PlayStateChange. It is a different type from the OpenStateChange
    /// holder despite the matching field name.
    /// </summary>
    public class _WMPOCXEvents_PlayStateChangeEvent {
        public int newState;
        public _WMPOCXEvents_PlayStateChangeEvent(int newState ) {
            this.newState = newState;
        }
    }
    /// <summary>
    /// Keeps the int langID from AudioLanguageChange as received.
    /// </summary>
    public class _WMPOCXEvents_AudioLanguageChangeEvent {
        public int langID;
        public _WMPOCXEvents_AudioLanguageChangeEvent(int langID ) {
            this.langID = langID;
        }
    }
    /// <summary>
    /// Holds the two strings of a ScriptCommand callback in their call order. Both are strings, so
    /// swapping the arguments would compile silently.
    /// </summary>
    public class _WMPOCXEvents_ScriptCommandEvent {
        public string scType;
        public string param;
        public _WMPOCXEvents_ScriptCommandEvent(string scType, string param ) {
            this.scType = scType;
            this.param  = param;
        }
    }
    /// <summary>
    /// Single int result from Disconnect. _WMPOCXEvents_EndOfStreamEvent has the same shape but is
    /// a separate type.
    /// </summary>
    public class _WMPOCXEvents_DisconnectEvent {
        public int result;
        public _WMPOCXEvents_DisconnectEvent(int result ) {
            this.result = result;
        }
    }
    /// <summary>
    /// Single bool from the Buffering callback, passed through unchanged.
    /// </summary>
    public class _WMPOCXEvents_BufferingEvent {
        public bool start;
        public _WMPOCXEvents_BufferingEvent(bool start ) {
            this.start = start;
        }
    }
    /// <summary>
    /// Stores the three Warning values in the order the callback gives them. The two ints sit next
    /// to each other, so argument order matters when constructing it.
    /// </summary>
    public class _WMPOCXEvents_WarningEvent {
        public int warningType;
        public int param;
        public string description;
        public _WMPOCXEvents_WarningEvent(int warningType, int param, string description ) {
            this.warningType = warningType;
            this.param       = param;
            this.description = description;
        }
    }
    /// <summary>
    /// Same single int layout as the Disconnect holder, filled from EndOfStream.
    /// </summary>
    public class _WMPOCXEvents_EndOfStreamEvent {
        public int result;
        public _WMPOCXEvents_EndOfStreamEvent(int result ) {
            this.result = result;
        }
    }
    /// <summary>
    /// Both positions are double and kept exactly as given, old first, then new.
    /// PositionChange(5.0, 12.5) yields oldPosition 5.0 and newPosition 12.5.
    /// </summary>
    public class _WMPOCXEvents_PositionChangeEvent {
        public double oldPosition;
        public double newPosition;
        /// <summary>
        /// Because both parameters are double, reversing them compiles and silently swaps old and
        /// new for every handler.
        /// </summary>
        public _WMPOCXEvents_PositionChangeEvent(double oldPosition, double newPosition ) {
            this.oldPosition = oldPosition;
            this.newPosition = newPosition;
        }
    }
    /// <summary>
    /// Keeps the int marker number from MarkerHit without any range check.
    /// </summary>
    public class _WMPOCXEvents_MarkerHitEvent {
        public int markerNum;
        public _WMPOCXEvents_MarkerHitEvent(int markerNum ) {
            this.markerNum = markerNum;
        }
    }
    /// <summary>
    /// Stores the int from DurationUnitChange unchanged.
    /// </summary>
    public class _WMPOCXEvents_DurationUnitChangeEvent {
        public int newDurationUnit;
        public _WMPOCXEvents_DurationUnitChangeEvent(int newDurationUnit ) {
            this.newDurationUnit = newDurationUnit;
        }
    }
    /// <summary>
    /// Holds the int cdromNum from CdromMediaChange as received.
    /// </summary>
    public class _WMPOCXEvents_CdromMediaChangeEvent {
        public int cdromNum;
        public _WMPOCXEvents_CdromMediaChangeEvent(int cdromNum ) {
            this.cdromNum = cdromNum;
        }
    }
    /// <summary>
    /// Pairs the playlist, typed only as object, with the WMPPlaylistChangeEventType value. Both
    /// are copied without checking.
    /// </summary>
    public class _WMPOCXEvents_PlaylistChangeEvent {
        public object playlist;
        public WMPPlaylistChangeEventType change;
        public _WMPOCXEvents_PlaylistChangeEvent(object playlist, WMPPlaylistChangeEventType change ) {
            this.playlist = playlist;
            this.change   = change;
        }
    }
    /// <summary>
    /// Carries only the change kind. Unlike the PlaylistChange holder, no playlist object travels
    /// with it.
    /// </summary>
    public class _WMPOCXEvents_CurrentPlaylistChangeEvent {
        public WMPPlaylistChangeEventType change;
        public _WMPOCXEvents_CurrentPlaylistChangeEvent(WMPPlaylistChangeEventType change ) {
            this.change = change;
        }
    }
    /// <summary>
    /// Name string from CurrentPlaylistItemAvailable, kept as is.
    /// </summary>
    public class _WMPOCXEvents_CurrentPlaylistItemAvailableEvent {
        public string bstrItemName;
        public _WMPOCXEvents_CurrentPlaylistItemAvailableEvent(string bstrItemName ) {
            this.bstrItemName = bstrItemName;
        }
    }
    /// <summary>
    /// Holds the changed item as a plain object, which handlers must cast themselves.
    /// </summary>
    public class _WMPOCXEvents_MediaChangeEvent {
        public object item;
        public _WMPOCXEvents_MediaChangeEvent(object item ) {
            this.item = item;
        }
    }
    /// <summary>
    /// Same single-string layout as the CurrentPlaylistItemAvailable holder, filled from
    /// CurrentMediaItemAvailable.
    /// </summary>
    public class _WMPOCXEvents_CurrentMediaItemAvailableEvent {
        public string bstrItemName;
        public _WMPOCXEvents_CurrentMediaItemAvailableEvent(string bstrItemName ) {
            this.bstrItemName = bstrItemName;
        }
    }
    /// <summary>
    /// Keeps the media argument as an object reference, passed through without a cast.
    /// </summary>
    public class _WMPOCXEvents_CurrentItemChangeEvent {
        public object pdispMedia;
        public _WMPOCXEvents_CurrentItemChangeEvent(object pdispMedia ) {
            this.pdispMedia = pdispMedia;
        }
    }
    /// <summary>
    /// Holds an attribute name and value in call order. The removed holder below has the identical
    /// shape but is a distinct type.
    /// </summary>
    public class _WMPOCXEvents_MediaCollectionAttributeStringAddedEvent {
        public string bstrAttribName;
        public string bstrAttribVal;
        public _WMPOCXEvents_MediaCollectionAttributeStringAddedEvent(string bstrAttribName, string bstrAttribVal ) {
            this.bstrAttribName = bstrAttribName;
            this.bstrAttribVal  = bstrAttribVal;
        }
    }
    /// <summary>
    /// Name and value from MediaCollectionAttributeStringRemoved, stored as received.
    /// </summary>
    public class _WMPOCXEvents_MediaCollectionAttributeStringRemovedEvent {
        public string bstrAttribName;
        public string bstrAttribVal;
        public _WMPOCXEvents_MediaCollectionAttributeStringRemovedEvent(string bstrAttribName, string bstrAttribVal ) {
            this.bstrAttribName = bstrAttribName;
            this.bstrAttribVal  = bstrAttribVal;
        }
    }
    /// <summary>
    /// Three strings in the order name, old value, new value. Since all share one type, argument
    /// order is the only thing keeping old and new apart.
    /// </summary>
    public class _WMPOCXEvents_MediaCollectionAttributeStringChangedEvent {
        public string bstrAttribName;
        public string bstrOldAttribVal;
        public string bstrNewAttribVal;
        public _WMPOCXEvents_MediaCollectionAttributeStringChangedEvent(string bstrAttribName, string bstrOldAttribVal, string bstrNewAttribVal ) {
            this.bstrAttribName   = bstrAttribName;
            this.bstrOldAttribVal = bstrOldAttribVal;
            this.bstrNewAttribVal = bstrNewAttribVal;
        }
    }
    /// <summary>
    /// Single playlist name from PlaylistCollectionPlaylistAdded.
    /// </summary>
    public class _WMPOCXEvents_PlaylistCollectionPlaylistAddedEvent {
        public string bstrPlaylistName;
        public _WMPOCXEvents_PlaylistCollectionPlaylistAddedEvent(string bstrPlaylistName ) {
            this.bstrPlaylistName = bstrPlaylistName;
        }
    }
    /// <summary>
    /// Single playlist name from PlaylistCollectionPlaylistRemoved, same layout as the added
    /// holder.
    /// </summary>
    public class _WMPOCXEvents_PlaylistCollectionPlaylistRemovedEvent {
        public string bstrPlaylistName;
        public _WMPOCXEvents_PlaylistCollectionPlaylistRemovedEvent(string bstrPlaylistName ) {
            this.bstrPlaylistName = bstrPlaylistName;
        }
    }

    /// <summary>
    /// ClassInterfaceType.None stops COM interop from generating a class interface. COM callers
    /// reach this object only through the interfaces it implements, here _WMPOCXEvents.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxWindowsMediaPlayerEventMulticaster : _WMPOCXEvents {
        /// <summary>
        /// The only state the multicaster keeps. It is set once in the constructor, and every
        /// callback dereferences it with no null check, so it must be non-null before any callback
        /// arrives.
        /// </summary>
        AxWindowsMediaPlayer parent;
        /// <summary>
        /// Stores the control whose RaiseOn methods the callbacks forward to. The same reference is
        /// later passed as sender on each raise.
        /// </summary>
        public AxWindowsMediaPlayerEventMulticaster(AxWindowsMediaPlayer parent){
            this.parent=parent;
        }

        /// <summary>
        /// The pattern here repeats in every callback: build one argument object from the
        /// parameters, then call the parent's matching RaiseOn method with the parent as sender.
        /// Being virtual, a subclass may override a callback to alter or skip forwarding.
        /// </summary>
        public virtual void PlaylistCollectionPlaylistSetAsDeleted(string bstrPlaylistName,bool varfIsDeleted ) {
            _WMPOCXEvents_PlaylistCollectionPlaylistSetAsDeletedEvent e = new _WMPOCXEvents_PlaylistCollectionPlaylistSetAsDeletedEvent(bstrPlaylistName,varfIsDeleted);
            // Any exception thrown by the raise call is not caught here, so it leaves this
            // callback toward its caller.
            parent.RaiseOnPlaylistCollectionPlaylistSetAsDeleted(parent, e);
        }

        public virtual void ModeChange(string modeName,bool newValue ) {
            _WMPOCXEvents_ModeChangeEvent e = new _WMPOCXEvents_ModeChangeEvent(modeName,newValue);
            parent.RaiseOnModeChange(parent, e);
        }

        /// <summary>
        /// The media object is forwarded untouched. Its actual type is left to whoever handles the
        /// raised event.
        /// </summary>
        public virtual void MediaError(object	pMediaObject ) {
            _WMPOCXEvents_MediaErrorEvent e = new _WMPOCXEvents_MediaErrorEvent(pMediaObject);
            parent.RaiseOnMediaError(parent, e);
        }

        public virtual void OpenPlaylistSwitch(object pItem ) {
            _WMPOCXEvents_OpenPlaylistSwitchEvent e = new _WMPOCXEvents_OpenPlaylistSwitchEvent(pItem);
            parent.RaiseOnOpenPlaylistSwitch(parent, e);
        }

        public virtual void DomainChange(string strDomain ) {
            _WMPOCXEvents_DomainChangeEvent e = new _WMPOCXEvents_DomainChangeEvent(strDomain);
            parent.RaiseOnDomainChange(parent, e);
        }

        /// <summary>
        /// Callbacks without parameters create a new System.EventArgs on each call rather than
        /// sharing one, so every handler invocation sees its own instance.
        /// </summary>
        public virtual void SwitchedToPlayerApplication() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnSwitchedToPlayerApplication(parent, e);
        }

        public virtual void SwitchedToControl() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnSwitchedToControl(parent, e);
        }

        public virtual void PlayerDockedStateChange() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnPlayerDockedStateChange(parent, e);
        }

        public virtual void PlayerReconnect() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnPlayerReconnect(parent, e);
        }

        /// <summary>
        /// Forwards to RaiseOnClickEvent, not RaiseOnClick. Click, DoubleClick, the key callbacks,
        /// the mouse callbacks and Error use the Event-suffixed raise names.
        /// </summary>
        public virtual void Click(short nButton,short nShiftState,int fX, int fY ) {
            _WMPOCXEvents_ClickEvent e = new _WMPOCXEvents_ClickEvent(nButton,nShiftState,fX,fY);
            // Changes a handler makes to e's fields are not read back after this call, and the
            // method returns void, so they never reach the caller.
            parent.RaiseOnClickEvent(parent, e);
        }

        public virtual void DoubleClick(short nButton,short nShiftState,int fX,int fY ) {
            _WMPOCXEvents_DoubleClickEvent e = new _WMPOCXEvents_DoubleClickEvent(nButton,nShiftState,fX,fY);
            parent.RaiseOnDoubleClickEvent(parent, e);
        }

        public virtual void KeyDown(short nKeyCode,short nShiftState ) {
            _WMPOCXEvents_KeyDownEvent e = new _WMPOCXEvents_KeyDownEvent(nKeyCode,nShiftState);
            parent.RaiseOnKeyDownEvent(parent, e);
        }

        public virtual void KeyPress(short nKeyAscii ) {
            _WMPOCXEvents_KeyPressEvent e = new _WMPOCXEvents_KeyPressEvent(nKeyAscii);
            parent.RaiseOnKeyPressEvent(parent, e);
        }

        public virtual void KeyUp(short nKeyCode,short nShiftState ) {
            _WMPOCXEvents_KeyUpEvent e = new _WMPOCXEvents_KeyUpEvent(nKeyCode,nShiftState);
            parent.RaiseOnKeyUpEvent(parent, e);
        }

        public virtual void MouseDown(short nButton,short nShiftState,int fX,int fY ) {
            _WMPOCXEvents_MouseDownEvent e = new _WMPOCXEvents_MouseDownEvent(nButton,nShiftState,fX,fY);
            parent.RaiseOnMouseDownEvent(parent, e);
        }

        /// <summary>
        /// Allocates one argument object per move callback, with button, shift and position copied
        /// in parameter order.
        /// </summary>
        public virtual void MouseMove(short nButton,short nShiftState,int fX,int fY ) {
            _WMPOCXEvents_MouseMoveEvent e = new _WMPOCXEvents_MouseMoveEvent(nButton,nShiftState,fX,fY);
            parent.RaiseOnMouseMoveEvent(parent, e);
        }

        public virtual void MouseUp(short nButton,short nShiftState,int fX,int fY ) {
            _WMPOCXEvents_MouseUpEvent e = new _WMPOCXEvents_MouseUpEvent(nButton,nShiftState,fX,fY);
            parent.RaiseOnMouseUpEvent(parent, e);
        }

        /// <summary>
        /// The device keeps its IWMPSyncDevice type all the way to the raise call, matching the
        /// field type of the holder.
        /// </summary>
        public virtual void DeviceConnect(IWMPSyncDevice pDevice ) {
            _WMPOCXEvents_DeviceConnectEvent e = new _WMPOCXEvents_DeviceConnectEvent(pDevice);
            parent.RaiseOnDeviceConnect(parent, e);
        }

        public virtual void DeviceDisconnect(IWMPSyncDevice pDevice ) {
            _WMPOCXEvents_DeviceDisconnectEvent e = new _WMPOCXEvents_DeviceDisconnectEvent(pDevice);
            parent.RaiseOnDeviceDisconnect(parent, e);
        }

        public virtual void DeviceStatusChange(IWMPSyncDevice pDevice,WMPDeviceStatus newStatus ) {
            _WMPOCXEvents_DeviceStatusChangeEvent e = new _WMPOCXEvents_DeviceStatusChangeEvent(pDevice,newStatus);
            parent.RaiseOnDeviceStatusChange(parent, e);
        }

        public virtual void DeviceSyncStateChange(IWMPSyncDevice pDevice,WMPSyncState newState ) {
            _WMPOCXEvents_DeviceSyncStateChangeEvent e = new _WMPOCXEvents_DeviceSyncStateChangeEvent(pDevice,newState);
            parent.RaiseOnDeviceSyncStateChange(parent, e);
        }

        public virtual void DeviceSyncError(IWMPSyncDevice pDevice,object pMedia ) {
            _WMPOCXEvents_DeviceSyncErrorEvent e = new _WMPOCXEvents_DeviceSyncErrorEvent(pDevice,pMedia);
            parent.RaiseOnDeviceSyncError(parent, e);
        }

        /// <summary>
        /// hrResult is forwarded as a plain int. Nothing here inspects it or throws on it.
        /// </summary>
        public virtual void CreatePartnershipComplete(IWMPSyncDevice pDevice,int hrResult ) {
            _WMPOCXEvents_CreatePartnershipCompleteEvent e = new _WMPOCXEvents_CreatePartnershipCompleteEvent(pDevice,hrResult);
            parent.RaiseOnCreatePartnershipComplete(parent, e);
        }

        public virtual void OpenStateChange(int newState ) {
            _WMPOCXEvents_OpenStateChangeEvent e = new _WMPOCXEvents_OpenStateChangeEvent(newState);
            parent.RaiseOnOpenStateChange(parent, e);
        }

        /// <summary>
        /// The new state is passed on as a raw int, so any numeric value the caller sends reaches
        /// the parent unchanged.
        /// </summary>
        public virtual void PlayStateChange(int newState ) {
            _WMPOCXEvents_PlayStateChangeEvent e = new _WMPOCXEvents_PlayStateChangeEvent(newState);
            parent.RaiseOnPlayStateChange(parent, e);
        }

        public virtual void AudioLanguageChange(int langID ) {
            _WMPOCXEvents_AudioLanguageChangeEvent e = new _WMPOCXEvents_AudioLanguageChangeEvent(langID);
            parent.RaiseOnAudioLanguageChange(parent, e);
        }

        /// <summary>
        /// Another parameterless callback: a fresh EventArgs goes to RaiseOnStatusChange with the
        /// parent as sender.
        /// </summary>
        public virtual void StatusChange() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnStatusChange(parent, e);
        }

        public virtual void ScriptCommand(string scType , string param ) {
            _WMPOCXEvents_ScriptCommandEvent e = new _WMPOCXEvents_ScriptCommandEvent(scType,param);
            parent.RaiseOnScriptCommand(parent, e);
        }

        public virtual void NewStream() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnNewStream(parent, e);
        }

        public virtual void Disconnect(int result ) {
            _WMPOCXEvents_DisconnectEvent e = new _WMPOCXEvents_DisconnectEvent(result);
            parent.RaiseOnDisconnect(parent, e);
        }

        public virtual void Buffering(bool start ) {
            _WMPOCXEvents_BufferingEvent e = new _WMPOCXEvents_BufferingEvent(start);
            parent.RaiseOnBuffering(parent, e);
        }

        /// <summary>
        /// Forwards to RaiseOnErrorEvent, one of the Event-suffixed raise names, carrying only an
        /// empty EventArgs.
        /// </summary>
        public virtual void Error() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnErrorEvent(parent, e);
        }

        /// <summary>
        /// Passes warningType, param and description through in the same order they arrive.
        /// </summary>
        public virtual void Warning(int warningType, int param, string description ) {
            _WMPOCXEvents_WarningEvent e = new _WMPOCXEvents_WarningEvent(warningType,param,description);
            parent.RaiseOnWarning(parent, e);
        }

        public virtual void EndOfStream(int result ) {
            _WMPOCXEvents_EndOfStreamEvent e = new _WMPOCXEvents_EndOfStreamEvent(result);
            parent.RaiseOnEndOfStream(parent, e);
        }

        /// <summary>
        /// Old and new positions go into the holder in parameter order, so the raise call gets them
        /// exactly as received.
        /// </summary>
        public virtual void PositionChange(double oldPosition, double newPosition ) {
            _WMPOCXEvents_PositionChangeEvent e = new _WMPOCXEvents_PositionChangeEvent(oldPosition,newPosition);
            parent.RaiseOnPositionChange(parent, e);
        }

        public virtual void MarkerHit(int markerNum ) {
            _WMPOCXEvents_MarkerHitEvent e = new _WMPOCXEvents_MarkerHitEvent(markerNum);
            parent.RaiseOnMarkerHit(parent, e);
        }

        public virtual void DurationUnitChange(int newDurationUnit ) {
            _WMPOCXEvents_DurationUnitChangeEvent e = new _WMPOCXEvents_DurationUnitChangeEvent(newDurationUnit);
            parent.RaiseOnDurationUnitChange(parent, e);
        }

        public virtual void CdromMediaChange(int cdromNum ) {
            _WMPOCXEvents_CdromMediaChangeEvent e = new _WMPOCXEvents_CdromMediaChangeEvent(cdromNum);
            parent.RaiseOnCdromMediaChange(parent, e);
        }

        /// <summary>
        /// The playlist stays typed as object while change keeps its WMPPlaylistChangeEventType,
        /// matching the holder's fields.
        /// </summary>
        public virtual void PlaylistChange(object playlist , WMPPlaylistChangeEventType change ) {
            _WMPOCXEvents_PlaylistChangeEvent e = new _WMPOCXEvents_PlaylistChangeEvent(playlist,change);
            parent.RaiseOnPlaylistChange(parent, e);
        }

        public virtual void CurrentPlaylistChange(WMPPlaylistChangeEventType change ) {
            _WMPOCXEvents_CurrentPlaylistChangeEvent e = new _WMPOCXEvents_CurrentPlaylistChangeEvent(change);
            parent.RaiseOnCurrentPlaylistChange(parent, e);
        }

        public virtual void CurrentPlaylistItemAvailable(string bstrItemName ) {
            _WMPOCXEvents_CurrentPlaylistItemAvailableEvent e = new _WMPOCXEvents_CurrentPlaylistItemAvailableEvent(bstrItemName);
            parent.RaiseOnCurrentPlaylistItemAvailable(parent, e);
        }

        public virtual void MediaChange(object item ) {
            _WMPOCXEvents_MediaChangeEvent e = new _WMPOCXEvents_MediaChangeEvent(item);
            parent.RaiseOnMediaChange(parent, e);
        }

        public virtual void CurrentMediaItemAvailable(string bstrItemName ) {
            _WMPOCXEvents_CurrentMediaItemAvailableEvent e = new _WMPOCXEvents_CurrentMediaItemAvailableEvent(bstrItemName);
            parent.RaiseOnCurrentMediaItemAvailable(parent, e);
        }

        public virtual void CurrentItemChange(object pdispMedia ) {
            _WMPOCXEvents_CurrentItemChangeEvent e = new _WMPOCXEvents_CurrentItemChangeEvent(pdispMedia);
            parent.RaiseOnCurrentItemChange(parent, e);
        }

        public virtual void MediaCollectionChange() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnMediaCollectionChange(parent, e);
        }

        public virtual void MediaCollectionAttributeStringAdded(string bstrAttribName , string bstrAttribVal ) {
            _WMPOCXEvents_MediaCollectionAttributeStringAddedEvent e = new _WMPOCXEvents_MediaCollectionAttributeStringAddedEvent(bstrAttribName,bstrAttribVal);
            parent.RaiseOnMediaCollectionAttributeStringAdded(parent, e);
        }

        public virtual void MediaCollectionAttributeStringRemoved(string	bstrAttribName , string	bstrAttribVal ) {
            _WMPOCXEvents_MediaCollectionAttributeStringRemovedEvent e = new _WMPOCXEvents_MediaCollectionAttributeStringRemovedEvent(bstrAttribName,bstrAttribVal);
            parent.RaiseOnMediaCollectionAttributeStringRemoved(parent, e);
        }

        /// <summary>
        /// The three strings are passed positionally to the holder, so this call must keep name,
        /// old value and new value in that order.
        /// </summary>
        public virtual void MediaCollectionAttributeStringChanged(  string bstrAttribName , string	bstrOldAttribVal , string	bstrNewAttribVal ) {
            _WMPOCXEvents_MediaCollectionAttributeStringChangedEvent e = new _WMPOCXEvents_MediaCollectionAttributeStringChangedEvent(bstrAttribName,bstrOldAttribVal,bstrNewAttribVal);
            parent.RaiseOnMediaCollectionAttributeStringChanged(parent, e);
        }

        public virtual void PlaylistCollectionChange() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnPlaylistCollectionChange(parent, e);
        }

        /// <summary>
        /// Wraps the added playlist's name and forwards it, with no check on null or empty names.
        /// </summary>
        public virtual void PlaylistCollectionPlaylistAdded(string bstrPlaylistName ) {
            _WMPOCXEvents_PlaylistCollectionPlaylistAddedEvent e = new _WMPOCXEvents_PlaylistCollectionPlaylistAddedEvent(bstrPlaylistName);
            parent.RaiseOnPlaylistCollectionPlaylistAdded(parent, e);
        }

        /// <summary>
        /// Last callback: same single-name forwarding as the added case, raised through
        /// RaiseOnPlaylistCollectionPlaylistRemoved.
        /// </summary>
        public virtual void PlaylistCollectionPlaylistRemoved(string bstrPlaylistName ) {
            _WMPOCXEvents_PlaylistCollectionPlaylistRemovedEvent e = new _WMPOCXEvents_PlaylistCollectionPlaylistRemovedEvent(bstrPlaylistName);
            parent.RaiseOnPlaylistCollectionPlaylistRemoved(parent, e);
        }

    }

	/// <summary>
	/// Each delegate pairs an object sender with one argument holder. Handlers of a given event
	/// must take exactly that holder type, since the holders share no common base.
	/// </summary>
	public delegate void _WMPOCXEvents_AudioLanguageChangeEventHandler(object sender, _WMPOCXEvents_AudioLanguageChangeEvent e);
	public delegate void _WMPOCXEvents_BufferingEventHandler(object sender, _WMPOCXEvents_BufferingEvent e);
	public delegate void _WMPOCXEvents_CdromMediaChangeEventHandler(object sender, _WMPOCXEvents_CdromMediaChangeEvent e);
	public delegate void _WMPOCXEvents_ClickEventHandler(object sender, _WMPOCXEvents_ClickEvent e);
	public delegate void _WMPOCXEvents_CreatePartnershipCompleteEventHandler(object sender, _WMPOCXEvents_CreatePartnershipCompleteEvent e);
	public delegate void _WMPOCXEvents_CurrentItemChangeEventHandler(object sender, _WMPOCXEvents_CurrentItemChangeEvent e);
	public delegate void _WMPOCXEvents_CurrentMediaItemAvailableEventHandler(object sender, _WMPOCXEvents_CurrentMediaItemAvailableEvent e);
	public delegate void _WMPOCXEvents_CurrentPlaylistChangeEventHandler(object sender, _WMPOCXEvents_CurrentPlaylistChangeEvent e);
	public delegate void _WMPOCXEvents_CurrentPlaylistItemAvailableEventHandler(object sender, _WMPOCXEvents_CurrentPlaylistItemAvailableEvent e);
	public delegate void _WMPOCXEvents_DeviceConnectEventHandler(object sender, _WMPOCXEvents_DeviceConnectEvent e);
	public delegate void _WMPOCXEvents_DeviceDisconnectEventHandler(object sender, _WMPOCXEvents_DeviceDisconnectEvent e);
	public delegate void _WMPOCXEvents_DeviceStatusChangeEventHandler(object sender, _WMPOCXEvents_DeviceStatusChangeEvent e);
	public delegate void _WMPOCXEvents_DeviceSyncErrorEventHandler(object sender, _WMPOCXEvents_DeviceSyncErrorEvent e);
	public delegate void _WMPOCXEvents_DeviceSyncStateChangeEventHandler(object sender, _WMPOCXEvents_DeviceSyncStateChangeEvent e);
	public delegate void _WMPOCXEvents_DisconnectEventHandler(object sender, _WMPOCXEvents_DisconnectEvent e);
	public delegate void _WMPOCXEvents_DomainChangeEventHandler(object sender, _WMPOCXEvents_DomainChangeEvent e);
	public delegate void _WMPOCXEvents_DoubleClickEventHandler(object sender, _WMPOCXEvents_DoubleClickEvent e);
	public delegate void _WMPOCXEvents_DurationUnitChangeEventHandler(object sender, _WMPOCXEvents_DurationUnitChangeEvent e);
	public delegate void _WMPOCXEvents_EndOfStreamEventHandler(object sender, _WMPOCXEvents_EndOfStreamEvent e);
	public delegate void _WMPOCXEvents_KeyDownEventHandler(object sender, _WMPOCXEvents_KeyDownEvent e);
	public delegate void _WMPOCXEvents_KeyPressEventHandler(object sender, _WMPOCXEvents_KeyPressEvent e);
	public delegate void _WMPOCXEvents_KeyUpEventHandler(object sender, _WMPOCXEvents_KeyUpEvent e);
	public delegate void _WMPOCXEvents_MarkerHitEventHandler(object sender, _WMPOCXEvents_MarkerHitEvent e);
	public delegate void _WMPOCXEvents_MediaChangeEventHandler(object sender, _WMPOCXEvents_MediaChangeEvent e);
	public delegate void _WMPOCXEvents_MediaCollectionAttributeStringAddedEventHandler(object sender, _WMPOCXEvents_MediaCollectionAttributeStringAddedEvent e);
	public delegate void _WMPOCXEvents_MediaCollectionAttributeStringChangedEventHandler(object sender, _WMPOCXEvents_MediaCollectionAttributeStringChangedEvent e);
	public delegate void _WMPOCXEvents_MediaCollectionAttributeStringRemovedEventHandler(object sender, _WMPOCXEvents_MediaCollectionAttributeStringRemovedEvent e);
	public delegate void _WMPOCXEvents_MediaErrorEventHandler(object sender, _WMPOCXEvents_MediaErrorEvent e);
	public delegate void _WMPOCXEvents_ModeChangeEventHandler(object sender, _WMPOCXEvents_ModeChangeEvent e);
	public delegate void _WMPOCXEvents_MouseDownEventHandler(object sender, _WMPOCXEvents_MouseDownEvent e);
	public delegate void _WMPOCXEvents_MouseMoveEventHandler(object sender, _WMPOCXEvents_MouseMoveEvent e);
	public delegate void _WMPOCXEvents_MouseUpEventHandler(object sender, _WMPOCXEvents_MouseUpEvent e);
	public delegate void _WMPOCXEvents_OpenPlaylistSwitchEventHandler(object sender, _WMPOCXEvents_OpenPlaylistSwitchEvent e);
	public delegate void _WMPOCXEvents_OpenStateChangeEventHandler(object sender, _WMPOCXEvents_OpenStateChangeEvent e);
	public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);
	public delegate void _WMPOCXEvents_PlaylistChangeEventHandler(object sender, _WMPOCXEvents_PlaylistChangeEvent e);
	public delegate void _WMPOCXEvents_PlaylistCollectionPlaylistAddedEventHandler(object sender, _WMPOCXEvents_PlaylistCollectionPlaylistAddedEvent e);
	public delegate void _WMPOCXEvents_PlaylistCollectionPlaylistRemovedEventHandler(object sender, _WMPOCXEvents_PlaylistCollectionPlaylistRemovedEvent e);
	/// <summary>
	/// Handler signature for the SetAsDeleted holder, which is declared first in the file but
	/// listed here in name order.
	/// </summary>
	public delegate void _WMPOCXEvents_PlaylistCollectionPlaylistSetAsDeletedEventHandler(object sender, _WMPOCXEvents_PlaylistCollectionPlaylistSetAsDeletedEvent e);
	public delegate void _WMPOCXEvents_PositionChangeEventHandler(object sender, _WMPOCXEvents_PositionChangeEvent e);
	public delegate void _WMPOCXEvents_ScriptCommandEventHandler(object sender, _WMPOCXEvents_ScriptCommandEvent e);
	/// <summary>
	/// The warning handler receives the holder with warningType, param and description, filled in
	/// callback order.
	/// </summary>
	public delegate void _WMPOCXEvents_WarningEventHandler(object sender, _WMPOCXEvents_WarningEvent e);
}
