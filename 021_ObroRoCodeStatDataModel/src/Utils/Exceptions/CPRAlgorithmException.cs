using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace ObroRo.CodeStatDataModel.Utils.Exceptions
{
    /// <summary>
    ///   The exception that is thrown when there was a problem during CPR algorithm execution.
    /// </summary>
    [Serializable]
    [ProgId("RS10v1CsDataModel.CPRAlgorithmException")]
    [Guid("697717CE-C216-44F2-9526-8CE75C2958DD")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CPRAlgorithmException : DataModelException
    {
        /// <summary>
        /// This is the HRESULT that COM callers receive for this exception. The value has its high
        /// bit set, so it needs an unchecked cast to fit in an int.
        /// </summary>
        private const int CPRAlgorithmExceptionHResult = unchecked((int)0xA0000003);

        /// <summary>
        ///   Initializes a new instance of the <see cref='CPRAlgorithmException'/> class.
        /// </summary>
        public CPRAlgorithmException()
        {
            // Every constructor sets HResult, so the code is the same whichever constructor builds
            // the exception.
            HResult = CPRAlgorithmExceptionHResult;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref='CPRAlgorithmException'/> class.
        /// </summary>
        /// <param name='message'>The message used to initialize the <see cref='Exception.Message'/>property.</param>
        public CPRAlgorithmException(String message)
            : base(message)
        {
            HResult = CPRAlgorithmExceptionHResult;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref='CPRAlgorithmException'/> class.
        /// </summary>
        /// <param name='message'>The message used to initialize the <see cref='Exception.Message'/> property.</param>
        /// <param name='innerException'>The value used to initialize the <see cref='Exception.InnerException'/> property.</param>
        public CPRAlgorithmException(String message,
                                     Exception innerException)
            : base(message, innerException)
        {
            HResult = CPRAlgorithmExceptionHResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref='CPRAlgorithmException' /> class with serialized data.
        /// </summary>
        /// <param name='info'>The <see cref='SerializationInfo'/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name='context'>The <see cref='StreamingContext'/> that contains contextual information about the source or destination.</param>
        protected CPRAlgorithmException(SerializationInfo info,
                                        StreamingContext context)
            : base(info, context)
        {
            // This runs after the base constructor has restored the serialized data, so a
            // deserialized exception always carries this class's HResult.
            HResult = CPRAlgorithmExceptionHResult;
        }
    }
}
