/*
 * Reads every entry of a RocksDB directory, opened read-only, and turns each value into a Time and
 * Message row. A subclass supplies the ParseRocksDbOptions for each value: where the message
 * starts, whether the text is one byte per character, and whether the time is read from JSON or
 * from four bytes near the end of the value. Read measures the message with StrLength, gets the
 * time from GetJsonTime or GetEpochTime, and writes both cells by position, so the table must come
 * from CreateDataTable. An exception while parsing one value drops only that entry.
 */
using System;
using System.Data;
using Diag.Database;
using RocksDbSharp;

namespace Diag.Ui.CustomControls
{
    public abstract class ParseRocksDb
    {
        protected abstract ParseRocksDbOptions GetParserOptions(byte[] bytes);

        /// <summary>
        /// Time is column 0 and Message is column 1, the positions Read writes.
        /// </summary>
        public DataTable CreateDataTable(string name)
        {
            return new DataTable($"RocksDbVm: {name}")
            {
                Columns =
                {
                    Database.DataColumnExtendedParameter.SetDbColumn(
                        new DataColumn("Time", typeof(DateTimeOffset)), new DbColumn("Time", "Time", true)),
                    Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Message", typeof(string)),
                        new DbColumn("Message", "Message", true))
                }
            };
        }

        protected virtual int EpochTimeIndex(int strLen, ParseRocksDbOptions parseRocksDbOptions)
        {
            return -1;
        }

        /// <summary>
        /// Needs at least two bytes; a shorter value throws, which Read catches before skipping the
        /// entry.
        /// </summary>
        protected bool IsWindows(byte[] bytes)
        {
            return bytes[1] == 2;
        }

        public void Read(string path, DataTable dt)
        {
            // Because SetCreateIfMissing is false, a path with no database fails to open instead
            // of getting a new one. An open failure is not caught here and goes to the caller.
            var dbOptions = new DbOptions().SetCreateIfMissing(false);
            var readOptions = new ReadOptions();

            using (var db = RocksDbSharp.RocksDb.OpenReadOnly(dbOptions, path, false))
            {
                using (var it = db.NewIterator(null, readOptions))
                {
                    var count = 0;
                    it.SeekToFirst();
                    while (it.Valid())
                    {
                        count++;
                        try
                        {
                            var valueBytes = it.Value();
                            var parseRocksDbOptions = GetParserOptions(valueBytes);
                            // A value shorter than the message offset holds no message and is
                            // skipped. The iterator must still be advanced, or the loop would not
                            // end.
                            if (valueBytes.Length < parseRocksDbOptions.Index1)
                            {
                                it.Next();
                                continue;
                            }

                            var dr = dt.NewRow();
                            // The length is counted in bytes, up to the first terminator or to the
                            // end of the value.
                            int strLength = StrLength(valueBytes, parseRocksDbOptions.IsByteChar, parseRocksDbOptions.Index1);
                            if (parseRocksDbOptions.IsJsonTime)
                            {
                                dr[0] = GetJsonTime(valueBytes, strLength, parseRocksDbOptions);
                            }
                            else
                            {
                                dr[0] = GetEpochTime(valueBytes, strLength, parseRocksDbOptions);
                            }

                            // Keeps Index1 + strLength within the value so GetString stays in
                            // range.
                            if (parseRocksDbOptions.Index1 + strLength > valueBytes.Length)
                            {
                                strLength = valueBytes.Length - parseRocksDbOptions.Index1;
                            }

                            dr[1] = parseRocksDbOptions.Encoding.GetString(valueBytes, parseRocksDbOptions.Index1, strLength);
                            dt.Rows.Add(dr);
                        }
                        catch (Exception e)
                        {
                        }

                        // This advance sits after the catch, so iteration moves on even when
                        // parsing the entry threw.
                        it.Next();
                    }
                }
            }
        }

        /// <summary>
        /// Counts from index to the first zero byte, or, for two-byte text, to the first zero pair
        /// at an even step. With index 106 and a zero at 130 it returns 24. When no terminator is
        /// found, the rest of the value is the length.
        /// </summary>
        private int StrLength(byte[] valueBytes, bool isByteChar, int index)
        {
            var incrementer = isByteChar ? 1 : 2;
            for (int i = index; i < valueBytes.Length; i += incrementer)
            {
                if (isByteChar)
                {
                    if (valueBytes[i] == 0)
                    {
                        return i - index;
                    }
                }
                else
                {
                    if (valueBytes[i] == 0 && valueBytes[i + 1] == 0)
                    {
                        return i - index;
                    }
                }
            }

            return valueBytes.Length - index;
        }


        /// <summary>
        /// Reads the four bytes starting 20 bytes before the end of the value as seconds since the
        /// Unix epoch, in the machine's byte order. For a 200-byte value those are bytes 180 to
        /// 183. Read has already skipped values shorter than Index1, so the offset is positive
        /// there.
        /// </summary>
        private DateTimeOffset GetEpochTime(byte[] bytes, int strLength, ParseRocksDbOptions parseRocksDbOptions)
        {
            var index = EpochTimeIndex(strLength, parseRocksDbOptions);
            var array = bytes;
            index = array.Length - 20;

            if (index + 3 < array.Length)
            {
                return DateTimeOffset.FromUnixTimeSeconds(BitConverter.ToUInt32(new byte[]
                {
                array[index],
                array[index + 1],
                array[index + 2],
                array[index + 3]
                }, 0)).UtcDateTime;
            }

            // Reached only when the four bytes do not fit inside the value.
            return DateTimeOffset.MinValue.DateTime;
        }


        private DateTimeOffset GetJsonTime(byte[] bytes, int strLength, ParseRocksDbOptions parseRocksDbOptions)
        {
            try
            {
                // The JSON search begins Index2 bytes after the end of the message. With Index1
                // 78, a 20-byte message and Index2 135, it starts at byte 233.
                var startOfValueIndex = parseRocksDbOptions.Index1 + strLength + parseRocksDbOptions.Index2;
                var startJsonIndex = GetJsonStart(bytes, startOfValueIndex);
                // 0 is GetJsonStart's not-found result and maps to DateTimeOffset.MinValue, like
                // any other parse failure.
                if (startJsonIndex == 0) {
                    return DateTimeOffset.MinValue.UtcDateTime;
                }

                // The JSON text runs to the next zero byte or to the end of the value.
                var strLength2 = StrLength(bytes, true, startJsonIndex);
                var str = System.Text.Encoding.UTF8.GetString(bytes, startJsonIndex, strLength2);
                using (var jsonDoc = System.Text.Json.JsonDocument.Parse(str))
                {
                    var root = jsonDoc.RootElement;
                    // device_time must be an unsigned integer of milliseconds since the Unix
                    // epoch. A missing or non-numeric property throws, and the time falls back to
                    // MinValue.
                    return DateTimeOffset.FromUnixTimeMilliseconds((long)root.GetProperty("device_time").GetUInt64()).UtcDateTime;
                }
            }
            catch (Exception e)
            {
                return DateTimeOffset.MinValue.UtcDateTime;
            }
        }

        /// <summary>
        /// Looks for two zero bytes followed by '{"' and returns the position of the brace. It
        /// returns 0 when the pattern is not found in the scanned range.
        /// </summary>
        private int GetJsonStart(byte[] bytes, int initialIndex)
        {
            var index = 0;
            for (int i = initialIndex; i < bytes.Length - 4; i++)
            {
                if (bytes[i] == 0 && bytes[i + 1] == 0 && bytes[i + 2] == '{' && bytes[i + 3] == '"')
                {
                    index = i + 2;
                    break;
                }
            }
            return index;
        }

        private static string ByteArrayToString(byte[] ba)
        {
            return BitConverter.ToString(ba).Replace("-", " ");
        }
    }

    public class ParseRocksDbOptions
    {
        /// <summary>
        /// Byte offset where the message text starts in each value.
        /// </summary>
        public int Index1 { get; set; }
        /// <summary>
        /// Gap in bytes between the end of the message and the start of the JSON search; used only
        /// when IsJsonTime is set.
        /// </summary>
        public int Index2 { get; set; }
        public bool IsByteChar { get; set; }
        public bool IsJsonTime { get; set; }
        public System.Text.Encoding Encoding { get; set; }

        public ParseRocksDbOptions() { }

        /// <summary>
        /// Leaves IsJsonTime false, so Read takes the time from GetEpochTime.
        /// </summary>
        public ParseRocksDbOptions(System.Text.Encoding encoding, int index1)
        {
            this.Encoding = encoding;
            this.Index1 = index1;
            // Only UTF-8 counts as one-byte text. Any other encoding makes StrLength look for a
            // two-byte zero terminator.
            this.IsByteChar = encoding.Equals(System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// Selects JSON time in every case, even when index2 is 0.
        /// </summary>
        public ParseRocksDbOptions(System.Text.Encoding encoding, int index1, int index2)
        {
            this.Encoding = encoding;
            this.Index1 = index1;
            this.Index2 = index2;
            this.IsJsonTime = true;
            this.IsByteChar = encoding.Equals(System.Text.Encoding.UTF8);
        }
    }
}
