/*
 * Walks the children of the current element and skips what callers leave unhandled.
 * ParseSubelements hands each child element to a callback and skips non-element nodes and
 * unhandled elements. A callback that returns true must leave the reader past that element, or the
 * loop sees the same node again.
 */
using System;
using System.Xml;

namespace ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers
{
	internal static class XmlReaderExtension
	{
		private static readonly Type TimeSpanType = typeof(TimeSpan);

		public static void Skip(this XmlReader xmlReader, bool validateContent)
		{
			if (validateContent)
			{
				if (xmlReader.ReadState == ReadState.Interactive)
				{
					xmlReader.MoveToElement();
					if ((xmlReader.NodeType == XmlNodeType.Element) && (!xmlReader.IsEmptyElement))
					{
						int depth = xmlReader.Depth;
						xmlReader.Read();
						// Stops on the element's own end tag at the starting depth.
						while (!xmlReader.EOF && xmlReader.Depth > depth)
						{
							xmlReader.Read();
						}

                        // except this line...
					    if (xmlReader.NodeType == XmlNodeType.EndElement)
					    {
					        xmlReader.Read();
					    }
					}
					else
					{
						xmlReader.Read();
					}
				}
			}
			else
			{
				xmlReader.Skip();
			}
		}

		public static void ParseSubelements(this XmlReader xmlReader, Func<XmlReader, bool> parseElement)
		{
			if (!xmlReader.IsStartElement() || xmlReader.IsEmptyElement)
			{
				xmlReader.Skip(true);
				return;
			}

			var depth = xmlReader.Depth + 1;
			xmlReader.ReadStartElement();
			// The loop stops on the parent's end tag without consuming it. An enclosing loop later
			// consumes it through Skip(true), which reads one node for an end element.
			while (!xmlReader.EOF && xmlReader.Depth >= depth)
			{
				if ((xmlReader.NodeType != XmlNodeType.Element) || !parseElement(xmlReader))
				{
					xmlReader.Skip(true);
				}
			}
		}

		public static TimeSpan ReadElementContentAsTimeSpan(this XmlReader xmlReader)
		{
			return (TimeSpan)xmlReader.ReadElementContentAs(TimeSpanType, null);
		}
	}
}
