using System;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView
{
    /// <summary>
    /// Represents a quick annotation option for quick annotation dialog. Holds a string
    /// label that will be used to present the option in the UI and also a factory function
    /// that will be used to create the associated event. The contents of this class
    /// should be created via the QuickAnnotationOptions.ConfigureQuickAnnotationOptions
    /// class, which is constructed based on current system settings.
    /// </summary>
    public class QuickAnnotationOption
    {
        /// <summary>
        /// Constructor. Will create an instance without a factory method.
        /// </summary>
        public QuickAnnotationOption(string label, Func<DateTime, ICaseEventEntity> eventFactory = null)
        {
            _eventFactory = eventFactory;
            // A null label becomes an empty string, so ToString never returns null.
            _label = label ?? string.Empty;
        }

        /// <summary>
        /// True if instance is not contructed without an event factory.
        /// </summary>
        public bool CanCreateEvent
        {
            get
            {
                // A label-only option is valid. Callers must check this before calling
                // CreateEvent.
                return !(_eventFactory == null);
            }
        }

        /// <summary>
        /// Located in case plugin referenced dlls. Creates an annotation event based on current values.
        /// </summary>
        /// <param name="eventDeviceTime">Required device time of the annotation</param>
        /// <returns>New event</returns>
        public ICaseEventEntity CreateEvent(DateTime eventDeviceTime)
        {
            // Throws for an option built without a factory. Otherwise the device time is passed to
            // the factory unchanged.
            if (!CanCreateEvent) throw new InvalidOperationException();
            return _eventFactory(eventDeviceTime);
        }

        /// <summary>
        /// reutrns the label that will be used to present the option in the UI.
        /// Will never return null.
        /// </summary>
        public override string ToString()
        {
            return _label;
        }

        private readonly Func<DateTime, ICaseEventEntity> _eventFactory;
        private readonly String _label;
    }
}
