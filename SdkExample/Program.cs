using System;
using System.IO;
using ObroRo.SDK;
using ObroRo.SDK.CaseModel;
using ObroRo.SDK.Extended;

namespace SdkExample
{
    /// <summary>
    /// What a program calling the SDK does: it initializes the SDK with its name and version, opens the case
    /// file (or converts the device file) named on its command line, prints the case's patient and reports, and
    /// uninitializes the SDK.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: SdkExample <case file (.sysalio) or device file>");
                return 2;
            }

            SdkInitializer.Initialize("SdkExample", typeof(Program).Assembly.GetName().Version);
            try
            {
                var file = new FileInfo(args[0]);
                using (ICaseAccessor accessor = string.Equals(file.Extension, ".sysalio", StringComparison.OrdinalIgnoreCase)
                    ? new CaseAccessorFactory().OpenCase(file.FullName, true)
                    : DeviceFileConverter.Convert(file))
                {
                    Print(accessor.Case);
                }
                return 0;
            }
            catch (Exception error)
            {
                Console.Error.WriteLine("{0}: {1}", error.GetType().Name, error.Message);
                return 1;
            }
            finally
            {
                SdkInitializer.Uninitialize();
            }
        }

        private static void Print(ICase @case)
        {
            IPatient patient = @case.Patient;
            Console.WriteLine("Patient: {0} {1} (id {2}, {3})", patient.Name.First, patient.Name.Last, patient.PatientId, patient.Gender);
            foreach (IDevicePatientRecord record in @case.DevicePatientRecords)
            {
                Console.WriteLine("Device {0} {1}, powered on {2}", record.DeviceModel, record.DeviceSerialNumber, record.PowerOnDeviceTime);
                foreach (IReport report in record.Reports)
                {
                    Console.WriteLine("  Report {0} \"{1}\" started {2}", report.Type, report.Label, report.ReportStartDeviceTime);
                }
            }
        }
    }
}
