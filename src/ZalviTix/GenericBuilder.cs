using System;
using System.Reflection;
using System.Text;

namespace ZalviTix
{
    /// <summary>
    /// Message encoder: writes the public fields of a message in declaration order, little-endian.
    /// A string or array takes its size from the uint field declared just before it: exactly that
    /// many UTF-8 bytes (cut or zero-padded) or elements (missing ones written as defaults). Nested
    /// classes are written in place. Any class encodes this way, IMessage or not.
    /// </summary>
    public static class GenericBuilder
    {
        public static byte[] GenericsEncode(object msg)
        {
            BuffBuilder bb = new BuffBuilder(64);
            PushObject(bb, msg);
            return bb.GetBuff();
        }

        private static void PushObject(BuffBuilder bb, object obj)
        {
            uint count = 0;
            foreach (FieldInfo field in GenericParser.Fields(obj.GetType()))
            {
                object value = field.GetValue(obj);
                Type type = field.FieldType;
                if (type == typeof(string))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes((string)value ?? string.Empty);
                    Array.Resize(ref bytes, (int)count);
                    bb.PushBytes(bytes);
                }
                else if (type.IsArray)
                {
                    Array array = (Array)value;
                    for (int i = 0; i < count; i++)
                    {
                        PushValue(bb, type.GetElementType(), array != null && i < array.Length ? array.GetValue(i) : null);
                    }
                }
                else
                {
                    PushValue(bb, type, value);
                }
                count = type == typeof(uint) ? (uint)value : 0;
            }
        }

        private static void PushValue(BuffBuilder bb, Type type, object value)
        {
            if (value == null)
            {
                value = Activator.CreateInstance(type);
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: bb.PushBool((bool)value); break;
                case TypeCode.Byte: bb.PushByte((byte)value); break;
                case TypeCode.SByte: bb.PushSByte((sbyte)value); break;
                case TypeCode.Int16: bb.PushInt16((short)value); break;
                case TypeCode.UInt16: bb.PushUint16((ushort)value); break;
                case TypeCode.Int32: bb.PushInt((int)value); break;
                case TypeCode.UInt32: bb.PushUint32((uint)value); break;
                case TypeCode.Int64: bb.PushInt64((long)value); break;
                case TypeCode.UInt64: bb.PushUint64((ulong)value); break;
                case TypeCode.Single: bb.PushFloat((float)value); break;
                case TypeCode.Double: bb.PushDouble((double)value); break;
                default: PushObject(bb, value); break;
            }
        }
    }
}
