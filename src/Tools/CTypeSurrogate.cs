/*
 * Implements IDataContractSurrogate as a pass-through. Every type and object is returned as given,
 * and no custom export or import data is produced. As a result, a DataContractJsonSerializer using
 * it behaves as it would with no surrogate.
 */
using System;
using System.CodeDom;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Serialization;

namespace jallaza.project.jyq.Tools
{
    /// <summary>
    /// 本地保存数据时DataContractJsonSerializer使用的类型替代。
    /// 各类型按原样保存：Color、Point、Size等按其字段保存，读回时还原为原类型
    /// </summary>
    public class CTypeSurrogate : IDataContractSurrogate
    {
        public Type GetDataContractType(Type type)
        {
            return type;
        }

        public object GetObjectToSerialize(object obj, Type targetType)
        {
            return obj;
        }

        public object GetDeserializedObject(object obj, Type targetType)
        {
            return obj;
        }

        public object GetCustomDataToExport(MemberInfo memberInfo, Type dataContractType)
        {
            // No custom data is attached to exported members or types.
            return null;
        }

        public object GetCustomDataToExport(Type clrType, Type dataContractType)
        {
            return null;
        }

        public void GetKnownCustomDataTypes(Collection<Type> customDataTypes)
        {
        }

        public Type GetReferencedTypeOnImport(string typeName, string typeNamespace, object customData)
        {
            // Returning null leaves the serializer to resolve imported types by its own rules.
            return null;
        }

        public CodeTypeDeclaration ProcessImportedType(CodeTypeDeclaration typeDeclaration, CodeCompileUnit compileUnit)
        {
            return typeDeclaration;
        }
    }
}
