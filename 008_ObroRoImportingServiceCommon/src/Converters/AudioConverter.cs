/*
 * Turns an audio file or folder into a case file by handing the work to a format-specific
 * PDOConverter. The constructor accepts only the three audio input types, so CreateConverter later
 * maps each one to LaoConverter or WavMp3Converter.
 */
using System;
using System.IO;
using ObroRo.LifeNetAudioToDevObj;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.Data;
using ObroRo.ConverterBase;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ImportingService.Common.Converters
{
  internal sealed class AudioConverter : Converter
  {
    private readonly InputDataType _audioFormat;

    public AudioConverter(InputDataType audioFormat)
    {
      switch (audioFormat)
      {
        case InputDataType.AudioLao:
        case InputDataType.AudioMp3:
        case InputDataType.AudioWav:
          _audioFormat = audioFormat;
          break;

        default:
          throw (new ArgumentOutOfRangeException("audioFormat"));
      }
    }

    public override ILNCaseFile Convert(FileSystemInfo path)
    {
      if (path == null)
      {
        throw (new ArgumentNullException("path"));
      }

      // A new inner converter is made for each call and disposed once the case file has been built
      // from it.
      using (var converter = CreateConverter())
      {
        // Folders go through Convert and single files through ConvertFile; both take the full
        // path.
        if (FileSystemHelper.IsDirectory(path))
        {
          converter.Convert(path.FullName);
        }
        else
        {
          converter.ConvertFile(path.FullName);
        }

        return PDOConverter.CreateCaseFile(converter);
      }
    }

    private PDOConverter CreateConverter()
    {
      switch (_audioFormat)
      {
        case InputDataType.AudioLao:
          return new LaoConverter();

        // MP3 and WAV share one converter.
        case InputDataType.AudioMp3:
        case InputDataType.AudioWav:
          return new WavMp3Converter();

        default:
          throw new ArgumentOutOfRangeException();
      }
    }
  }
}
