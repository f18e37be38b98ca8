using System;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ZalviTix
{
    /// <summary>
    /// Message decoder, the mirror of GenericBuilder: fills a new T field by field in declaration
    /// order; strings and arrays are sized by the uint field read just before them, and trailing
    /// zero padding is cut from strings.
    /// </summary>
    public static class GenericParser
    {
        public static T GenericsDecode<T>(byte[] buff)
        {
            return (T)PopObject(new BuffParser(buff), typeof(T));
        }

        /// <summary>
        /// Public instance fields in declaration (metadata) order, the order they travel in.
        /// </summary>
        internal static FieldInfo[] Fields(Type type)
        {
            return type.GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.MetadataToken).ToArray();
        }

        private static object PopObject(BuffParser par, Type type)
        {
            object obj = Activator.CreateInstance(type);
            uint count = 0;
            foreach (FieldInfo field in Fields(type))
            {
                Type ftype = field.FieldType;
                object value;
                if (ftype == typeof(string))
                {
                    value = Encoding.UTF8.GetString(par.PopBytes((int)count)).TrimEnd('\0');
                }
                else if (ftype.IsArray)
                {
                    Array array = Array.CreateInstance(ftype.GetElementType(), (int)count);
                    for (int i = 0; i < count; i++)
                    {
                        array.SetValue(PopValue(par, ftype.GetElementType()), i);
                    }
                    value = array;
                }
                else
                {
                    value = PopValue(par, ftype);
                }
                field.SetValue(obj, value);
                count = ftype == typeof(uint) ? (uint)value : 0;
            }
            return obj;
        }

        private static object PopValue(BuffParser par, Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return par.PopBool();
                case TypeCode.Byte: return par.PopByte();
                case TypeCode.SByte: return par.PopSByte();
                case TypeCode.Int16: return par.PopInt16();
                case TypeCode.UInt16: return par.PopUint16();
                case TypeCode.Int32: return par.PopInt();
                case TypeCode.UInt32: return par.PopUint32();
                case TypeCode.Int64: return par.PopInt64();
                case TypeCode.UInt64: return par.PopUint64();
                case TypeCode.Single: return par.PopFloat();
                case TypeCode.Double: return par.PopDouble();
                default: return PopObject(par, type);
            }
        }
    }
}
