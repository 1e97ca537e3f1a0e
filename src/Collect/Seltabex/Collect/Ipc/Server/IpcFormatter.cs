/*
 * Frames and converts JSON messages for the IPC channel. Outgoing objects are written as pure
 * ASCII JSON. Incoming ones are read by a JsonTextReader kept per StreamReader, so consecutive
 * objects on one stream are consumed in order. The nested ReadStream gathers a raw message
 * asynchronously and signals a ManualResetEvent when done. It stops after a known byte count or,
 * without one, when braces balance.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace Diag.Collect.Ipc.Server
{
	abstract class IpcFormatter
	{
		internal abstract T Deserialize<T>(StreamReader stream) where T : class;

		internal abstract T Deserialize<T>(StreamReader stream, IpcPacket ipcPacket, IIpcServer ipcServer) where T : class;
		
		internal abstract void Serialize(Stream stream, object graph);

		internal virtual JsonTextReader GetStreamingDeserializer(StreamReader stream)
		{
			return null;
		}
	}

	sealed class IpcFormatterJson : IpcFormatter
	{
		private JsonSerializer _Json = new JsonSerializer();
		private StreamReader _StreamReader;
		private JsonTextReader _JsonReader;

		/// <summary>
		/// Gathers one message through chained BeginRead callbacks, each completion issuing the
		/// next read. Bytes are decoded as UTF-8, with split characters carried between reads. The
		/// waiting thread blocks on the event and then takes Received.
		/// </summary>
		class ReadStream
		{
			private const int BufferSize = 9000;
			private readonly byte[] buffer;

			private readonly Stream _inStream;
			internal string Received { get { return _Str.ToString(); } }
			private readonly StringBuilder _Str = new StringBuilder();
			private int _OpenBraceCount;
			private bool _IsUnterminatedString;
			private char _PrevChar;
			private readonly ManualResetEvent _manualResetEvent;
			private int? _StreamSize;
			private IpcPacket _KeepAlive;
			private int _KeepAliveCnt;
			private IIpcServer _IpcServer;
			private int _BytesRemaining;
			private byte[] _PartialCodepointBuffer;
			private int _PartialCodepointLength;

			internal ReadStream(Stream stream, ManualResetEvent manualResetEvent, IpcPacket ipcPacket, IIpcServer ipcServer)
			{
				_inStream = stream;
				_manualResetEvent = manualResetEvent;
				buffer = new byte[BufferSize];
				if (ipcPacket == null ||
					ipcPacket.Data == null ||
					string.IsNullOrEmpty(ipcPacket.Data.ToString()))
				{
					_StreamSize = null;
				}
				else
				{
					// A packet whose Data is non-empty carries the message length in bytes as
					// text; int.Parse throws if it is not a number.
					_StreamSize = int.Parse(ipcPacket.Data.ToString());
				}
				_IpcServer = ipcServer;
				_BytesRemaining = _StreamSize.GetValueOrDefault();
				_KeepAlive = ipcPacket != null ? new IpcPacket { Cmd = IpcPacket.CmdType.KeepAlive, SessionId = ipcPacket.SessionId } : null;
			}

			internal ReadStream Read()
			{
				int size = Math.Min(buffer.Length, _StreamSize ?? int.MaxValue);
				_inStream.BeginRead(this.buffer, 0, size, OnCompletedRead, null);
				return this;
			}

			private void OnCompletedRead(IAsyncResult asyncResult)
			{
				var methodName = "ReadStream.OnCompletedRead";

				var bytesRead = _inStream.EndRead(asyncResult);
				// A zero-byte read means the stream has ended, so the waiter is released with
				// whatever text has gathered.
				if (bytesRead == 0)
				{
					LogFile.Current.Write("bytesRead is 0");
					_manualResetEvent.Set();
					return;
				}

				if (_StreamSize == null)
				{
					// Deserializer will not tell us how much to read off the data stream, so
					// take matters into our own hands here.
					// Continue until done, check { }, skip embedded strings.
					appendBufferToString(buffer, bytesRead, true);

					// Example: the chunk {"k":"}"} raises the count to 1, ignores the brace inside
					// the string, and drops back to 0, so the message is complete.
					if (_OpenBraceCount == 0)
					{
						LogFile.Current.Write("_StreamSize was null with a complete json string. Total json size: " + _Str.Length);
						_manualResetEvent.Set();
						return;
					}
					else
					{
						LogFile.Current.Write("_StreamSize was null, but do not have a complete json string. Current json size: " + _Str.Length);
						_inStream.BeginRead(buffer, 0, buffer.Length, OnCompletedRead, null); 
						return;
					}
				}

				appendBufferToString(buffer, bytesRead, false);
				_BytesRemaining -= bytesRead;

				// Example: a stated size of 100 with _BytesRemaining at -5 logs a read size of
				// 105, and the text is logged only when that is under 30000.
				if (_BytesRemaining < 0)
				{
					int readSize = _StreamSize.Value - _BytesRemaining;

					LogFile.Current.Write(string.Format("{0}:  Have read stream size that is larger!! StreamSize: {1}, ReadSize: {2}, Str if < 30000: {3}", methodName, 
						_StreamSize.Value, readSize, readSize < 30000 ? _Str.ToString() : string.Empty));
					_manualResetEvent.Set();
					return;
				}

				if (_BytesRemaining == 0)
				{
					LogFile.Current.Write(methodName + ": Have read stream size: " + _StreamSize.Value + " bytes = "  + _Str.Length + " chars");
					_manualResetEvent.Set();
					return;
				}
				else
				{
					LogFile.Current.Write(methodName + string.Format("  Have read: {0}, of {1}", _StreamSize.Value - _BytesRemaining, _StreamSize));
					_inStream.BeginRead(buffer, 0, Math.Min(buffer.Length, _BytesRemaining), OnCompletedRead, null);

					// The next read is already issued before this check. Because the counter is
					// post-incremented, a keep-alive with the same session id goes out on the
					// sixth continuing read and every sixth after that.
					if (_IpcServer != null && _KeepAlive != null && _KeepAliveCnt++ > 4)
					{
						_IpcServer.SendCommand(_KeepAlive);
						_KeepAliveCnt = 0;
					}
				}
			}

			private void appendBufferToString(byte[] buffer, int count, bool update_bracecount = false)
			{
				if (_Str.Length == 0)
				{
					_OpenBraceCount = 0;
					_IsUnterminatedString = false;
				}

				byte[] buf = buffer;
				// Carried bytes of a split character sit at the front of _PartialCodepointBuffer,
				// so the new bytes go after them and are decoded together.
				if (_PartialCodepointLength > 0)
				{
					buf = _PartialCodepointBuffer;
					Array.Copy(buffer, 0, buf, _PartialCodepointLength, count);
					count += _PartialCodepointLength;
				}
				// Example: if the data ends with E2 82, the first two bytes of a three-byte
				// character, 2 is returned. Only the bytes before them are decoded now, and the
				// pair waits for the next read.
				_PartialCodepointLength = DetectPartialCodepoint(buf, count);
				count -= _PartialCodepointLength;

				if (count > 0)
				{
					var part = Encoding.UTF8.GetString(buf, 0, count);
					if (update_bracecount)
					{
						UpdateBraceCount(part);
					}
					_Str.Append(part);
				}

				if (_PartialCodepointLength > 0)
				{
					if (_PartialCodepointBuffer == null)
						_PartialCodepointBuffer = new byte[3 + BufferSize];
					for (int i = 0; i < _PartialCodepointLength; i++)
						_PartialCodepointBuffer[i] = buf[count + i];
				}
			}

			private int DetectPartialCodepoint(byte[] buffer, int count)
			{
				// Detect whether there are any partial multi-byte UTF-8 codepoints
				// at the end of this buffer's content, based on the first byte of the codepoint.

				// https://en.wikipedia.org/wiki/UTF-8
				if (count >= 3 && buffer[count - 3] >= 0b_1111_0000) return 3;
				if (count >= 2 && buffer[count - 2] >= 0b_1110_0000) return 2;
				if (count >= 1 && buffer[count - 1] >= 0b_1100_0000) return 1;
				return 0;
			}

			private void UpdateBraceCount(string part)
			{
				char pch = '\0';
				if (_Str.Length > 0)
				{
					pch = _PrevChar;
				}

				foreach (char ch in part)
				{
					if (_IsUnterminatedString)
					{
						if (ch == '"' && pch != '\\')
						{
							// handle the embedded string
							_IsUnterminatedString = false;
						}
					}
					else if (ch == '"')
					{
						_IsUnterminatedString = true;
					}
					else if (ch == '{')
					{
						_OpenBraceCount++;
					}
					else if (ch == '}')
					{
						_OpenBraceCount--;
					}
					// A backslash after another backslash resets the previous char. In "a\\" the
					// closing quote is therefore not treated as escaped, and the string ends.
					pch = (pch == '\\' && ch == '\\') ? '\0' : ch;
				}
				_PrevChar = pch;
			}
		}

		internal override T Deserialize<T>(StreamReader stream)
		{
			GetStreamingDeserializer(stream);
			return _Json.Deserialize<T>(_JsonReader);
		}

		/// <summary>
		/// The next JSON value is read untyped and re-serialized to text. Without a packet, that
		/// text becomes T, or null when empty. With one, the packet takes DataCmd as its command
		/// and the text as Data, and is returned through as, which gives null if T does not fit.
		/// </summary>
		internal override T Deserialize<T>(StreamReader stream, IpcPacket ipcPacket, IIpcServer ipcServer)
		{
			GetStreamingDeserializer(stream);

			var data = _Json.Deserialize(_JsonReader);
			LogFile.Current.Write("Deserialized data object for session " + ipcPacket?.SessionId);
			var response = JsonConvert.SerializeObject(data);

			if (ipcPacket == null)
			{
				if (!string.IsNullOrEmpty(response))
				{
					return JsonConvert.DeserializeObject<T>(response);
				}
				return null;
			}

			ipcPacket.Cmd = ipcPacket.DataCmd;
			ipcPacket.Data = response;
			return ipcPacket as T;
		}

		internal override void Serialize(Stream stream, object graph)
		{
			byte[] data = Encoding.ASCII.GetBytes(JsonConvert.SerializeObject(graph, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii }));
			stream.Write(data, 0, data.Length);
		}

		internal override JsonTextReader GetStreamingDeserializer(StreamReader stream)
		{
			if (stream == null)
			{
				_StreamReader = null;
				_JsonReader = null;
			}
			else if (_StreamReader != stream)
			{
				LogFile.Current.Write("Creating new deserializer for stream with hash code " + stream.GetHashCode());
				_StreamReader = stream;
				// The reader is kept while the same StreamReader is passed in;
				// SupportMultipleContent lets it read several top-level objects one after another.
				_JsonReader = new JsonTextReader(stream) { SupportMultipleContent = true };
			}
			if (_JsonReader != null && _JsonReader.TokenType == JsonToken.EndObject)
			{
				// Move past the end of the previous object.
				_JsonReader.Read();
			}
			return _JsonReader;
		}
	}
}
