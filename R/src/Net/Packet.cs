/*
 * Serializes values into a growable byte array and reads them back, for sending over the network.
 * Writers append at index and double buffer when autoLength is set. Readers consume from index and
 * advance it, so values must be read in exactly the order and types they were written. Arrays,
 * strings and collections carry an Int32 count prefix. writeObject and readObject use reflection
 * to walk enums, known primitives, List, Dictionary and public fields, and the read side uses a
 * template object to pick each type. GetBuffer copies the written bytes, optionally behind their
 * total length, into the array that is sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using R.Process;
using UnityEngine;

/// <summary>
/// Paketi yalnızca read ve write ile işleyen yapı; amacı Send'in iş parçacıkları arasında kilitlenmesini önlemek. 3.0
/// </summary>
namespace R.Net
{
    /// <summary>
    /// Küçük ya da büyük veriyi boyut sınırı olmadan yazıp gönderebileceğiniz paket.
    /// </summary>
    public class Packet: IDisposable
    {
        /// <summary>
        /// buffer yazılan ya da okunan baytları, data ise GetBuffer'ın hazırladığı gönderilecek diziyi tutar.
        /// </summary>
        public byte[] buffer, data;
        /// <summary>
        /// Yeni paket oluşturulurken açılır: yazılan veri sığmazsa buffer büyütülür.
        /// </summary>
        public bool autoLength;
        /// <summary>
        /// buffer içinde sıradaki okuma ya da yazmanın başlayacağı byte.
        /// </summary>
        public int index = 0;

        /// <summary>
        /// Yazmak için boş bir paket oluşturur; buffer gerektikçe büyür.
        /// </summary>
        public Packet()
        {
            // Only write packets grow. WriteBuffer doubles this 1024-byte start as needed, so a
            // 3000-byte payload ends in a 4096-byte buffer with index 3000.
            autoLength = true;
            buffer = new byte[1024];
        }

        /// <summary>
        /// Alınan verinin bir bölümünü kopyalayarak okunacak bir paket oluşturur.
        /// </summary>
        /// <param name="receiveData">Tüm alınan veri</param>
        /// <param name="startIndex">receiveData içinde paketin başladığı yer</param>
        /// <param name="packetLength">Paketin byte cinsinden uzunluğu</param>
        internal Packet(byte[] receiveData, int startIndex, int packetLength)
        {
            // A received packet gets an exact-size copy of its slice and keeps autoLength false,
            // so reads start at index 0 and a write past the end fails instead of growing the
            // buffer. Array.Copy throws if startIndex plus packetLength runs past receiveData.
            buffer = new byte[packetLength];
            Array.Copy(receiveData, startIndex, buffer, 0, packetLength);
        }

        /// <summary>
        /// Enum değerini yazar / enum - 1 byte
        /// </summary>
        /// <param name="value">Yazılacak değer</param>
        public void writeEnum(Enum value)
        {
            // Convert.ToByte takes the enum's numeric value, so only values 0 to 255 fit. Larger
            // or negative values throw an OverflowException instead of being truncated.
            byte[] enm = { Convert.ToByte(value) };
            WriteBuffer(enm);
        }

        /// <summary>
        /// bool değerini yazar / bool - 1 byte
        /// </summary>
        /// <param name="value">Yazılacak değer</param>
        public void writeBool(bool value)
        {
            // true is stored as 1 and false as 0. readBool treats any nonzero byte as true.
            byte[] bol = { Convert.ToByte(value) };
            WriteBuffer(bol);
        }
        public void writeBoolArray(bool[] array)
        {
            // Every array writer uses the same layout: an Int32 element count followed by the
            // elements. An empty array costs 4 bytes, and the array itself must be non-null
            // because array.Length is read first.
            writeInt32(array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                writeBool(array[i]);
            }
        }

        /// <summary>
        /// Byte değerini yazar / byte - 1 byte
        /// </summary>
        /// <param name="value">Yazılacak değer</param>
        public void writeByte(Byte value)
        {
            byte[] b = { value };
            WriteBuffer(b);
        }
        public void writeByteArray(Byte[] array)
        {
            writeInt32(array.Length);
            // The bytes go in one block after the count, matching the single Array.Copy in
            // readByteArray. For example, {7, 9} becomes 6 bytes: the count 2, then 7 and 9.
            WriteBuffer(array);
        }

        /// <summary>
        /// Int16 değerini yazar / short - 2 byte
        /// </summary>
        /// <param name="value">Yazılacak değer</param>
        public void writeInt16(Int16 value)
        {
            // BitConverter writes in the machine's byte order, and every reader below also uses
            // BitConverter, so both ends must share that order.
            WriteBuffer(BitConverter.GetBytes(value));
        }
        public void writeInt16Array(Int16[] array)
        {
            writeInt32(array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                writeInt16(array[i]);
            }
        }

        /// <summary>
        /// int değerini yazar / int - 4 byte
        /// </summary>
        /// <param name="value">Yazılacak değer</param>
        public void writeInt32(Int32 value)
        {
            WriteBuffer(BitConverter.GetBytes(value));
        }
        public void writeInt32Array(Int32[] array)
        {
            writeInt32(array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                writeInt32(array[i]);
            }
        }

        /// <summary>
        /// Int64 değerini yazar / long - 8 byte
        /// </summary>
        /// <param name="value">Yazılacak değer</param>
        public void writeInt64(Int64 value)
        {
            WriteBuffer(BitConverter.GetBytes(value));
        }
        public void yazInt64Array(Int64[] array)
        {
            writeInt32(array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                writeInt64(array[i]);
            }
        }

        /// <summary>
        /// float değerini yazar / float - 4 byte
        /// </summary>
        /// <param name="value">Yazılacak değer</param>
        public void writeFloat(float value)
        {
            WriteBuffer(BitConverter.GetBytes(value));
        }
        public void writeFloatArray(float[] array)
        {
            writeInt32(array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                writeFloat(array[i]);
            }
        }

        /// <summary>
        /// Double değerini yazar / double - 8 byte
        /// </summary>
        /// <param name="value">Yazılacak değer</param>
        public void writeDouble(Double value)
        {
            WriteBuffer(BitConverter.GetBytes(value));
        }
        public void writeDoubleArray(Double[] array)
        {
            writeInt32(array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                writeDouble(array[i]);
            }
        }

        /// <summary>
        /// Decimal değerini metin olarak yazar / decimal - string olarak 4 + (uzunluk) byte
        /// </summary>
        /// <param name="value">Yazılacak değer</param>
        public void writeDecimal(Decimal value)
        {
            // The decimal is sent as text in the current culture's format. readDecimal parses it
            // with Convert.ToDecimal, which also uses the current culture, so both ends need
            // compatible number formats.
            writeString(value.ToString());
        }
        public void writeDecimalArray(Decimal[] array)
        {
            writeInt32(array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                // Writes the same bytes as writeDecimal for each element, so readDecimalArray can
                // read them with readString.
                writeString(array[i].ToString());
            }
        }

        /// <summary>
        /// char değerini yazar / char - 2 byte
        /// </summary>
        /// <param name="value">Yazılacak değer</param>
        public void writeChar(Char value)
        {
            // A char is written as its 2-byte UTF-16 code unit, so writeCharArray stores 4 + 2n
            // bytes, unlike the UTF-8 form that writeString uses.
            WriteBuffer(BitConverter.GetBytes(value));
        }
        public void writeCharArray(Char[] array)
        {
            writeInt32(array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                writeChar(array[i]);
            }
        }

        /// <summary>
        /// String değerini UTF-8 olarak yazar / string - 4 + (UTF-8 uzunluğu) byte
        /// </summary>
        /// <param name="value">Yazılacak değer</param>
        public void writeString(String value)
        {
            // null and an empty string both produce only a zero length, so the reader gets
            // identical bytes for either.
            if (value == null)
            {
                writeInt32(0);
                return;
            }

            // The count written is the encoded byte length from Rconvert.strigToByte, not
            // value.Length, because readString consumes exactly that many bytes.
            byte[] stringByte = Rconvert.strigToByte(value);
            writeInt32(stringByte.Length);
            WriteBuffer(stringByte);
        }
        public void writeStringArray(String[] array)
        {
            writeInt32(array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                writeString(array[i]);
            }
        }

        /// <summary>
        /// DateTime değerini Ticks olarak yazar / DateTime - 8 byte
        /// </summary>
        /// <param name="value">Yazılacak değer</param>
        public void writeDateTime(DateTime value)
        {
            // Only Ticks are written, not Kind. readDateTime rebuilds the value with
            // DateTime.FromBinary, which for a plain tick count gives the same ticks with Kind
            // Unspecified.
            WriteBuffer(BitConverter.GetBytes(value.Ticks));
        }
        public void writeDateTimeArray(DateTime[] array)
        {
            writeInt32(array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                writeDateTime(array[i]);
            }
        }

        /// <summary>
        /// Vector2 değerini yazar / Vector2 - (4x2) 8 byte
        /// </summary>
        /// <param name="value">Yazılacak değer</param>
        public void writeVector2(Vector2 value)
        {
            // Components go in x, y order. readVector2 relies on C#'s left-to-right argument
            // evaluation to read them back in that order.
            writeFloat(value.x);
            writeFloat(value.y);
        }
        public void writeVector2Array(Vector2[] array)
        {
            writeInt32(array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                writeVector2(array[i]);
            }
        }

        /// <summary>
        /// Vector3 değerini yazar / Vector3 - (4x3) 12 byte
        /// </summary>
        /// <param name="value">Yazılacak değer</param>
        public void writeVector3(Vector3 value)
        {
            writeFloat(value.x);
            writeFloat(value.y);
            writeFloat(value.z);
        }
        public void writeVector3Array(Vector3[] array)
        {
            writeInt32(array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                writeVector3(array[i]);
            }
        }

        /// <summary>
        /// Vector4 değerini yazar / Vector4 - (4x4) 16 byte
        /// </summary>
        /// <param name="value">Yazılacak değer</param>
        public void writeVector4(Vector4 value)
        {
            writeFloat(value.x);
            writeFloat(value.y);
            writeFloat(value.z);
            writeFloat(value.w);
        }
        public void writeVector4Array(Vector4[] array)
        {
            writeInt32(array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                writeVector4(array[i]);
            }
        }

        /// <summary>
        /// Nesneyi yansıtma ile yazar; [Private] alanlar da yazılır.
        /// </summary>
        /// <param name="obj">Yazılacak nesne</param>
        public void writeObject(object obj)
        {
            writeObject(obj, false);
        }
        /// <summary>
        /// Nesneyi yansıtma ile yazar: enum, temel türler ve dizileri, List, Dictionary ve public alanlar.
        /// </summary>
        /// <param name="obj">Yazılacak nesne</param>
        /// <param name="checkAttribute">true ise [Private] özniteliği olan alanlar atlanır</param>
        public void writeObject(object obj, bool checkAttribute)
        {
            // A null object writes nothing at all, while readObject always consumes bytes for its
            // template. For that reason, nested nulls in lists, dictionary values and fields are
            // replaced by CreateObject defaults before recursing.
            if (obj == null)
                return;

            Type type = obj.GetType();

            // Enums are checked first because a boxed enum's type never equals any primitive type
            // below. Each enum value costs one byte.
            if (type.IsEnum)
            {
                writeEnum((Enum)obj);
                return;
            }
            #region Primitives

            // These branches match exact types only. Each branch has a twin in readObject using
            // the same form, and a type that matches none of them falls through to the field walk.
            if (type == typeof(bool))
            {
                writeBool((bool)obj);
                return;
            }
            if (type == typeof(bool[]))
            {
                writeBoolArray((bool[])obj);
                return;
            }
            if (type == typeof(Byte))
            {
                writeByte((Byte)obj);
                return;
            }
            if (type == typeof(Byte[]))
            {
                writeByteArray((Byte[])obj);
                return;
            }
            if (type == typeof(Int16))
            {
                writeInt16((Int16)obj);
                return;
            }
            if (type == typeof(Int16[]))
            {
                writeInt16Array((Int16[])obj);
                return;
            }
            if (type == typeof(Int32))
            {
                writeInt32((Int32)obj);
                return;
            }
            if (type == typeof(Int32[]))
            {
                writeInt32Array((Int32[])obj);
                return;
            }
            if (type == typeof(Int64))
            {
                writeInt64((Int64)obj);
                return;
            }
            if (type == typeof(Int64[]))
            {
                yazInt64Array((Int64[])obj);
                return;
            }
            if (type == typeof(float))
            {
                writeFloat((float)obj);
                return;
            }
            if (type == typeof(float[]))
            {
                writeFloatArray((float[])obj);
                return;
            }
            if (type == typeof(Double))
            {
                writeDouble((Double)obj);
                return;
            }
            if (type == typeof(Double[]))
            {
                writeDoubleArray((Double[])obj);
                return;
            }
            if (type == typeof(decimal))
            {
                writeDecimal((decimal)obj);
                return;
            }
            if (type == typeof(decimal[]))
            {
                writeDecimalArray((decimal[])obj);
                return;
            }
            if (type == typeof(char))
            {
                writeChar((char)obj);
                return;
            }
            if (type == typeof(char[]))
            {
                writeCharArray((char[])obj);
                return;
            }
            if (type == typeof(string))
            {
                writeString((string)obj);
                return;
            }
            if (type == typeof(string[]))
            {
                writeStringArray((string[])obj);
                return;
            }
            if (type == typeof(DateTime))
            {
                writeDateTime((DateTime)obj);
                return;
            }
            if (type == typeof(DateTime[]))
            {
                writeDateTimeArray((DateTime[])obj);
                return;
            }
            if (type == typeof(Vector2))
            {
                writeVector2((Vector2)obj);
                return;
            }
            if (type == typeof(Vector2[]))
            {
                writeVector2Array((Vector2[])obj);
                return;
            }
            if (type == typeof(Vector3))
            {
                writeVector3((Vector3)obj);
                return;
            }
            if (type == typeof(Vector3[]))
            {
                writeVector3Array((Vector3[])obj);
                return;
            }
            if (type == typeof(Vector4))
            {
                writeVector4((Vector4)obj);
                return;
            }
            if (type == typeof(Vector4[]))
            {
                writeVector4Array((Vector4[])obj);
                return;
            }
            #endregion

            if (type.IsGenericType)
            {
                // Generic types are recognised by their type name, so List<T> and
                // Dictionary<TKey,TValue> match here, while other generic types drop to the field
                // walk.
                if (type.ToString().StartsWith("System.Collections.Generic.List"))
                {
                    IEnumerable list = (IEnumerable)obj;
                    // The count and element type come from reflection on the list's Count and Item
                    // properties. For example, a List<int> of 3 gives count 3 and Int32, costing 4
                    // + 12 bytes.
                    int count = (int)list.GetType().GetProperty("Count").GetValue(obj, null);
                    Type genericType = list.GetType().GetProperty("Item").PropertyType;
                    writeInt32(count);

                    foreach (object item in list)
                    {
                        // A null element is written as a default instance of the element type, so
                        // the written count still equals the number of encoded items.
                        writeObject(item ?? CreateObject(genericType), checkAttribute);
                    }

                    return;
                }

                if (type.ToString().StartsWith("System.Collections.Generic.Dictionary"))
                {
                    IDictionary dic = (IDictionary)obj;
                    int count = (int)dic.GetType().GetProperty("Count").GetValue(obj, null);
                    // genericTypes[1] is the value type, used to build a default when an entry's
                    // value is null.
                    Type[] genericTypes = obj.GetType().GetGenericArguments();
                    writeInt32(count);

                    foreach (DictionaryEntry item in dic)
                    {
                        // Each entry is written key first, then value, which is the order in which
                        // readObject reads and adds them back.
                        writeObject(item.GetType().GetProperty("Key").GetValue(item, null), checkAttribute);
                        writeObject(item.GetType().GetProperty("Value").GetValue(item, null) ?? CreateObject(genericTypes[1]), checkAttribute);
                    }
                    return;
                }
            }


            // Any other object is written as its public fields, in the order GetFields returns
            // them. readObject walks the same list, so sender and receiver need the same type
            // definition.
            FieldInfo[] fieldInfo = obj.GetType().GetFields();
            for (int i = 0; i < fieldInfo.Length; i++)
            {
                object fieldValue = fieldInfo[i].GetValue(obj);
                // When checkAttribute is set, fields carrying PrivateAttribute, including an
                // inherited one, are skipped. Writer and reader must pass the same flag or their
                // field sequences diverge.
                if (checkAttribute && fieldInfo[i].GetCustomAttributes(typeof(PrivateAttribute), true).Length > 0)
                    continue;
                // A null field is replaced by the default from CreateObject. For example, a null
                // array field writes only a 0 count and a null string field writes length 0.
                if (fieldValue == null)
                    fieldValue = CreateObject(fieldInfo[i].FieldType);
                writeObject(fieldValue, checkAttribute);
            }
        }

        //read -----------------------------------------------------
        private int readLength(int elementSize)
        {
            // Reads the count, then checks it against the bytes left after the count itself. The
            // product is widened to long so a huge count cannot overflow. Example: in a 20-byte
            // buffer with the count at offset 0, 16 bytes remain, so two Int64s pass and three (24
            // bytes) throw.
            int length = readInt32();
            if (length < 0 || (long)length * elementSize > buffer.Length - index)
                throw new IndexOutOfRangeException();
            return length;
        }
        public T readEnum<T>()
        {
            // T must be an enum type or Enum.ToObject throws. One byte is consumed, matching
            // writeEnum.
            T value = (T)Enum.ToObject(typeof(T), buffer[index]);
            index++;
            return value;
        }

        public bool readBool()
        {
            bool value = Convert.ToBoolean(buffer[index]);
            index++;
            return value;
        }
        public bool[] readBoolArray()
        {
            bool[] array = new bool[readLength(1)];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = readBool();
            }
            return array;
        }

        public Byte readByte()
        {
            // Single-value reads do no bounds check of their own. Past the end, the array indexer
            // throws IndexOutOfRangeException, and index is left unchanged.
            var value = buffer[index];
            index++;
            return value;
        }
        public Byte[] readByteArray()
        {
            Byte[] array = new Byte[readLength(1)];
            // readLength(1) has already confirmed these bytes exist, so the block copy cannot run
            // past buffer.
            Array.Copy(buffer, index, array, 0, array.Length);
            index += array.Length;
            return array;
        }

        public Int16 readInt16()
        {
            // BitConverter throws if fewer than 2 bytes remain from index. index advances only
            // after a successful read.
            Int16 value = BitConverter.ToInt16(buffer, index);
            index += sizeof(Int16);
            return value;
        }
        public Int16[] readInt16Array()
        {
            Int16[] array = new Int16[readLength(sizeof(Int16))];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = readInt16();
            }
            return array;
        }

        public Int32 readInt32()
        {
            Int32 value = BitConverter.ToInt32(buffer, index);
            index += sizeof(Int32);
            return value;
        }
        public Int32[] readInt32Array()
        {
            Int32[] array = new Int32[readLength(sizeof(Int32))];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = readInt32();
            }
            return array;
        }

        public Int64 readInt64()
        {
            Int64 value = BitConverter.ToInt64(buffer, index);
            index += sizeof(Int64);
            return value;
        }
        public Int64[] readInt64Array()
        {
            Int64[] array = new Int64[readLength(sizeof(Int64))];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = readInt64();
            }
            return array;
        }

        public float readFloat()
        {
            float value = BitConverter.ToSingle(buffer, index);
            index += sizeof(float);
            return value;
        }
        public float[] readFloatArray()
        {
            float[] array = new float[readLength(sizeof(float))];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = readFloat();
            }
            return array;
        }

        public Double readDouble()
        {
            Double value = BitConverter.ToDouble(buffer, index);
            index += sizeof(Double);
            return value;
        }
        public Double[] readDoubleArray()
        {
            Double[] array = new Double[readLength(sizeof(Double))];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = readDouble();
            }
            return array;
        }

        public decimal readDecimal()
        {
            return Convert.ToDecimal(readString());
        }
        public decimal[] readDecimalArray()
        {
            // Each decimal is a length-prefixed string of at least 4 bytes, so sizeof(Int32) is
            // the smallest per-element size readLength can check. readString then checks each
            // actual string length.
            decimal[] array = new decimal[readLength(sizeof(Int32))];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = Convert.ToDecimal(readString());
            }
            return array;
        }

        public char readChar()
        {
            char value = BitConverter.ToChar(buffer, index);
            index += sizeof(char);
            return value;
        }
        public char[] readCharArray()
        {
            char[] array = new char[readLength(sizeof(char))];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = readChar();
            }
            return array;
        }

        public string readString()
        {
            // The length counts encoded bytes. readLength(1) ensures they all lie inside buffer
            // before Rconvert decodes that slice.
            int stringLength = readLength(1);
            string value = Rconvert.byteToString(buffer, index, stringLength);
            index += stringLength;
            return value;
        }
        public string[] readStringArray()
        {
            string[] array = new string[readLength(sizeof(Int32))];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = readString();
            }
            return array;
        }

        public DateTime readDateTime()
        {
            DateTime value = DateTime.FromBinary(BitConverter.ToInt64(buffer, index));
            index += sizeof(Int64);
            return value;
        }
        public DateTime[] readDatetimeArray()
        {
            DateTime[] array = new DateTime[readLength(sizeof(Int64))];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = readDateTime();
            }
            return array;
        }

        public Vector2 readVector2()
        {
            return new Vector2(readFloat(), readFloat());
        }
        public Vector2[] readVector2Array()
        {
            // Each Vector2 takes 8 bytes, which readLength uses to bound the count; the Vector3
            // and Vector4 readers use 12 and 16.
            Vector2[] array = new Vector2[readLength(sizeof(float) * 2)];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = readVector2();
            }
            return array;
        }

        public Vector3 readVector3()
        {
            return new Vector3(readFloat(), readFloat(), readFloat());
        }
        public Vector3[] readVector3Array()
        {
            Vector3[] array = new Vector3[readLength(sizeof(float) * 3)];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = readVector3();
            }
            return array;
        }

        public Vector4 readVector4()
        {
            return new Vector4(readFloat(), readFloat(), readFloat(), readFloat());
        }
        public Vector4[] readVector4Dizi()
        {
            Vector4[] array = new Vector4[readLength(sizeof(float) * 4)];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = readVector4();
            }
            return array;
        }

        /// <summary>
        /// Nesneyi yansıtma ile okur; [Private] alanlar da okunur.
        /// </summary>
        /// <param name="obj">Okunacak türde nesne; alanları okunan değerlerle doldurulur</param>
        public object readObject(object obj)
        {
            return readObject(obj, false);
        }
        /// <summary>
        /// Nesneyi writeObject'in yazdığı sırayla, yansıtma ile okur.
        /// </summary>
        /// <param name="obj">Okunacak türde nesne; alanları okunan değerlerle doldurulur</param>
        /// <param name="checkAttribute">true ise [Private] özniteliği olan alanlar atlanır</param>
        public object readObject(object obj, bool checkAttribute)
        {
            // The template's runtime type selects the reader. A null template reads nothing and
            // returns null.
            if (obj == null)
                return null;

            Type type = obj.GetType();

            // Uses the same one-byte form as readEnum, but takes the enum type from the template
            // because no generic parameter is available.
            if (type.IsEnum) //Enum
            {
                index++;
                return Enum.ToObject(type, buffer[index - 1]);
            }
            #region Primitives

            // Primitive and array branches return a new value and ignore the template's contents,
            // so callers must use the return value.
            if (type == typeof(bool))
            {
                return readBool();
            }
            if (type == typeof(bool[]))
            {
                return readBoolArray();
            }
            if (type == typeof(Byte))
            {
                return readByte();
            }
            if (type == typeof(Byte[]))
            {
                return readByteArray();
            }
            if (type == typeof(Int16))
            {
                return readInt16();
            }
            if (type == typeof(Int16[]))
            {
                return readInt16Array();
            }
            if (type == typeof(Int32))
            {
                return readInt32();
            }
            if (type == typeof(Int32[]))
            {
                return readInt32Array();
            }
            if (type == typeof(Int64))
            {
                return readInt64();
            }
            if (type == typeof(Int64[]))
            {
                return readInt64Array();
            }
            if (type == typeof(float))
            {
                return readFloat();
            }
            if (type == typeof(float[]))
            {
                return readFloatArray();
            }
            if (type == typeof(Double))
            {
                return readDouble();
            }
            if (type == typeof(Double[]))
            {
                return readDoubleArray();
            }
            if (type == typeof(decimal))
            {
                return readDecimal();
            }
            if (type == typeof(decimal[]))
            {
                return readDecimalArray();
            }
            if (type == typeof(char))
            {
                return readChar();
            }
            if (type == typeof(char[]))
            {
                return readCharArray();
            }
            if (type == typeof(string))
            {
                return readString();
            }
            if (type == typeof(string[]))
            {
                return readStringArray();
            }
            if (type == typeof(DateTime))
            {
                return readDateTime();
            }
            if (type == typeof(DateTime[]))
            {
                return readDatetimeArray();
            }
            if (type == typeof(Vector2))
            {
                return readVector2();
            }
            if (type == typeof(Vector2[]))
            {
                return readVector2Array();
            }
            if (type == typeof(Vector3))
            {
                return readVector3();
            }
            if (type == typeof(Vector3[]))
            {
                return readVector3Array();
            }
            if (type == typeof(Vector4))
            {
                return readVector4();
            }
            if (type == typeof(Vector4[]))
            {
                return readVector4Dizi();
            }
            #endregion

            if (type.IsGenericType)
            {
                if (type.ToString().StartsWith("System.Collections.Generic.List"))
                {
                    // Lists and dictionaries are cleared and refilled in place, and the same
                    // instance is returned, so any existing contents are discarded.
                    IList list = (IList)obj;
                    if (list != null)
                        list.Clear();
                    Type genericType = list.GetType().GetProperty("Item").PropertyType; // listenin öğe türü
                    int count = readInt32();
                    for (int i = 0; i < count; i++)
                    {
                        // Each element is read through a fresh default instance of the element
                        // type, so that type must be one CreateObject can build.
                        list.Add(readObject(CreateObject(genericType), checkAttribute));
                    }
                    return list;
                }

                if (type.ToString().StartsWith("System.Collections.Generic.Dictionary"))
                {
                    IDictionary dic = (IDictionary)obj;
                    dic.Clear();
                    Type[] genericTypes = obj.GetType().GetGenericArguments(); //Generic [] türlerini al.
                    // Dictionary.Add throws on a repeated key. Duplicate keys in the data
                    // therefore stop the read part-way, with index already advanced past the bytes
                    // consumed.
                    int count = readInt32();
                    for (int i = 0; i < count; i++)
                    {
                        //önce anahtar, sonra değer okunup eklenir
                        dic.Add(readObject(CreateObject(genericTypes[0]), checkAttribute), readObject(CreateObject(genericTypes[1]), checkAttribute));
                    }
                    return dic;
                }
            }


            // Fields are filled in place on obj, which is then returned. For a boxed struct
            // template, the updated copy exists only in the returned box.
            FieldInfo[] fieldInfo = obj.GetType().GetFields();
            for (int i = 0; i < fieldInfo.Length; i++)
            {
                object fieldValue = fieldInfo[i].GetValue(obj);
                if (checkAttribute && fieldInfo[i].GetCustomAttributes(typeof(PrivateAttribute), true).Length > 0)
                    continue;
                // A null field first gets a default instance so its type can drive the read. For
                // example, a null List<int> field becomes a new list that is then filled.
                if (fieldValue == null)
                    fieldValue = CreateObject(fieldInfo[i].FieldType);
                // SetValue stores the result. This matters for primitives, strings and arrays,
                // whose readers return new values instead of filling the template.
                fieldInfo[i].SetValue(obj, readObject(fieldValue, checkAttribute));
            }
            return obj;
        }

        /// <summary>
        /// Veriyi buffer'a index'ten başlayarak yazar; autoLength açıksa buffer büyütülür.
        /// </summary>
        private void WriteBuffer(byte[] data)
        {
            // Without autoLength the buffer has a fixed size, and CopyTo throws when data does not
            // fit. With it, capacity doubles until the data fits: at index 1020, writing 8 bytes
            // turns 1024 into 2048.
            if (autoLength)
            {
                while (buffer.Length < index + data.Length)
                    Array.Resize(ref buffer, buffer.Length * 2);
            }
            data.CopyTo(buffer, index);
            index += data.Length;
        }
        /// <summary>
        /// Paketi gönderilecek byte dizisine çevirir; dizi ilk çağrıda oluşturulur, sonra aynısı döner.
        /// </summary>
        /// <param name="addPacketlength">true ise başa 4 byte paket uzunluğu eklenir</param>
        /// <returns>Byte array</returns>
        internal byte[] GetBuffer(bool addPacketlength)
        {
            // The array is built once and cached in data. Writes after the first call, or a later
            // call with a different addPacketlength, do not change what is returned, so call this
            // only when writing is finished.
            if (data == null)
            {
                int packetLengthSize = addPacketlength ? sizeof(Int32) : 0;
                // Only the first index bytes are copied, so unused capacity is not sent. The
                // length prefix counts itself: 10 written bytes give a 14-byte array that starts
                // with 14.
                data = new byte[index + packetLengthSize];
                if (addPacketlength)
                    BitConverter.GetBytes(data.Length).CopyTo(data, 0);
                Array.Copy(buffer, 0, data, packetLengthSize, index);
            }
            return data;
        }

        private object CreateObject(Type type)
        {
            // Builds defaults for null values: arrays become empty arrays of their element type
            // and strings become empty. Other types go through Activator, which gives zeroed
            // structs but throws for classes without a public parameterless constructor.
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type == typeof(string))
            {
                return "";
            }

            return Activator.CreateInstance(type);
        }

        public void Dispose()
        {
            // Only suppresses finalization; buffer and data are left as they are.
            GC.SuppressFinalize(this);
        }
    }
}
