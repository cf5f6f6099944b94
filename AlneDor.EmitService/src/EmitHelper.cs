/*
 * Builds classes at run time with Reflection.Emit and copies property values between objects by
 * name, so that lists can be merged, renamed or converted into shapes that no compiled class has.
 * A new shape is made by collecting property definitions, with the added ones first and then the
 * source class's own public properties. A type is then defined with a private field and public
 * get/set accessors for each, and the result is cached. TypeMap holds the caches of built types
 * and of each type's property list. Values move through reflection: each target property is read
 * from the source by the same name and set, while null values and failed sets are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using System.Data;
using AlneDor.Framework.Model;

namespace AlneDor.EmitService
{
    /// <summary>
    /// Holds only static members, and the private constructor blocks instances; all state lives in
    /// _createdTypes and the TypeMap singleton.
    /// </summary>
    internal class EmitHelper
    {
        /// <summary>
        /// Built types, keyed by class name plus each property's type and name in list order, and
        /// guarded by locking the dictionary itself; without this cache every call would define
        /// another dynamic assembly.
        /// </summary>
        private static readonly Dictionary<string, Type> _createdTypes = new Dictionary<string, Type>();

        #region 构造函数
        private EmitHelper()
        { 
             
        }
        #endregion
        #region 创建对象
        /// <summary>
        /// 创建对象
        /// </summary>
        public static object CreateInstance(Type type)
        {
            // Needs a public parameterless constructor, which every type built in this file has as
            // the default one that CreateType adds.
            return Activator.CreateInstance(type);
        }
        
        /// <summary>
        /// 创建一个新对象
        /// </summary>
        public static object CreateInstance(string className, List<EmitPropertyInfo> properties)
        {
            // Example: class "Row" with (System.Int32, Id) and (System.String, Name) gives the key
            // "Row|System.Int32 Id,System.String Name"; the same properties in another order make
            // a different key and a second type.
            string key = className + "|" + string.Join(",", properties.Select(p => p.Type + " " + p.PropertyName));
            Type type;
            lock (_createdTypes)
            {
                if (!_createdTypes.TryGetValue(key, out type))
                {
                    // BuildType gives a type without members, so AddProperty adds no inherited
                    // properties and the final type, named after className, holds only the listed
                    // ones.
                    type = BuildType(className);
                    type = AddProperty(type, properties);
                    _createdTypes.Add(key, type);
                }
            }
            // A new instance is created on every call, even when the type came from the cache.
            return Activator.CreateInstance(type);
        } 
        #endregion

        #region 设置对象属性，取属性值
        /// <summary>
        /// 设置属性
        /// </summary>
        /// <param name="classInstance">对象</param>
        /// <param name="propertyName">属性名</param>
        /// <param name="propertSetValue">属性值</param>
        public static void SetPropertyValue(object classInstance, string propertyName, object propertSetValue)
        { 
            // propertSetValue must not be null, since GetType is called on it; the callers in this
            // file skip null values first. InvokeMember throws when the property is missing or the
            // value does not fit its type, and those callers swallow that exception.
            classInstance.GetType().InvokeMember(propertyName,BindingFlags.SetProperty, null, classInstance, new object[] {
               Convert.ChangeType(propertSetValue,propertSetValue.GetType())   });
        }

        /// <summary>
        /// 取属性值
        /// </summary>
        public static object GetPropertyValue(object classInstance, string propertyName)
        {
            // Throws MissingMethodException when there is no public property of that name; no
            // caller in this file catches it, and ConvertTo only asks for names taken from the
            // object's own property list.
            return classInstance.GetType().InvokeMember(propertyName, BindingFlags.GetProperty, null, classInstance, new object[] { });
        }

        #endregion

        #region 复制

        /// <param name="target">目标集合</param>
        /// <param name="dataObj">数据集合</param>
        /// <param name="dataNeed">复制的属性数组</param>
        /// <param name="alias">别名 长度等于属性数组长度</param>
        /// <param name="expTarget">目标属性表达式</param>
        public static List<object> Merge<M, N>(List<M> target, List<N> dataObj, string[] dataNeed, string[] alias, Func<M, string> expTarget, Func<N, string> expData, bool add) where M : class where N : class
        {
            // Either list being null returns null, not an empty list.
            if (target == null || dataObj == null)
            {
                return null;
            }
            if (alias != null)
            {
                if(dataNeed.Length!=alias.Length)
                throw new Exception("parameter alias length must be equal dataNeed length");
            }
            // One type is built, or taken from the cache, from the declared types M and N and used
            // for every item, so matched and unmatched results share one shape.
            Type newType = GetNewType(typeof(M), dataNeed, typeof(N),alias);
           
            //target是否包含data的字段值
            string[] targetKeys = target.Select(expTarget).ToArray();
            // Keys are compared with case-sensitive string equality; when several data items share
            // a key, Array.IndexOf picks the first, and each target scans the whole key array.
            string[] keys = dataObj.Select(expData).ToArray();

            List<object> returnObj = new List<object>();
            for (int i = 0; i < target.Count; i++)
            {  
                // Example: target keys ["a","b"] and data keys ["b","b"]: "a" gives -1 and is only
                // converted, while "b" gives 0 and is merged with dataObj[0].
                int keyIdx = Array.IndexOf(keys, targetKeys[i]);
                if (keyIdx < 0)
                {
                    // Unmatched items are converted to newType even when add is false, so their
                    // added properties stay at default values.
                    returnObj.Add(EmitHelper.ConvertTo<M>(target[i], newType));
                    continue;
                }
                // With add false, the item returned here is the original target object, changed in
                // place, not an instance of newType.
                returnObj.Add(Merge<M, N>(target[i], dataObj[keyIdx], dataNeed,alias,add,newType));
            }  
            return returnObj;
        } 

        /// <summary>
        /// 找不到目标对象 返回原始数据  add=true 新建目标对象 把两个对象属性的值合并(别名) 目标对象属性优先
        /// add=false 在原始对象上面添加新属性或修改已有属性 目标对象属性优先 
        /// </summary>
        internal static object Merge<M, N>(M target, N dataObj, string[] dataNeed, string[] alias, bool add, Type newType) where M : class where N : class
        {
            // A null dataNeed or dataObj returns the same target reference, unconverted even when
            // add is true.
            if (dataNeed == null || dataObj == null)
            {
                return target;
            }
            if (alias != null)
            {
                if (dataNeed.Length != alias.Length)
                    throw new Exception("parameter alias length must be equal dataNeed length");
            }
            // With add false, values are written straight onto target, and names it lacks fail
            // silently in the try below.
            object newTarget = target;
            if (add)
            {
                if (newType != null)
                {
                    newTarget = ConvertTo<M>(target, newType);
                }
                else
                {
                    // Without a prepared type, the shape comes from the runtime types of both
                    // objects, which may be subclasses of M and N.
                    newType = GetNewType(target.GetType(), dataNeed, dataObj.GetType(), alias);
                    newTarget = ConvertTo<M>(target, newType);
                }
            }            
            for (int i = 0; i < dataNeed.Length; i++)
            {
                // Each dataNeed name must exist on dataObj: this read sits outside the try, so a
                // missing name throws out of Merge.
                object value = EmitHelper.GetPropertyValue(dataObj, dataNeed[i]); 
                // Null values are skipped, so a null on the data side never clears a target value,
                // while any non-null value overwrites what the target had under that name.
                if (value == null)
                    continue;
                // Example: dataNeed ["Name"] with alias ["CustomerName"] reads Name from dataObj
                // and writes CustomerName on the result.
                string key = alias == null? dataNeed[i]:alias[i];
                try
                {
                    EmitHelper.SetPropertyValue(newTarget, key, value);
                }
                catch {}               
            }
            return newTarget;
        } 
        #endregion

        #region 别名操作(先创建一个新的类型，然后赋值)
        /// <summary>
        /// 别名操作(先创建一个新的类型，然后赋值)
        /// </summary>
        /// <param name="list">数据集合</param>
        /// <param name="original">原始属性名 不存在忽略</param>
        /// <param name="alias">新属性名</param>
        internal static List<object> Alias<N>(List<N> list, string[] original, string[] alias) where N : class
        {           
            // Null arguments or an empty list give null, not an empty list.
            if (list == null || original == null || alias == null || list.Count == 0)
            {
                return null;
            }
            if(original.Length!=alias.Length)
                throw new Exception("parameter original length must be equal alias length");
            // 根据原始数据类型 构建别名属性的新类型
          
            List<object> returnObj = new List<object>();
            // The shape is taken from the first item's runtime type and used for every item; later
            // items are read only through properties whose names match.
            Type t = list[0].GetType();
            // The original type is passed as both base and data type: each alias becomes a new
            // property with its original's type, beside all the original properties.
            Type newType = GetNewType(t, original, t, alias); 
            for (int i = 0; i < list.Count; i++)
            {
                // Conversion copies all same-named properties, so the original values are in place
                // before the alias copies below.
                object obj = ConvertTo<N>(list[i], newType);
                for (int j = 0; j < alias.Length; j++)
                {
                    // Reads from the converted object, whose type kept every property of the first
                    // item's type. Example: original ["Name"] with alias ["Title"] gives each
                    // result a Title equal to its Name.
                    object value = GetPropertyValue(obj, original[j]);
                    if (value == null)
                        continue;
                    try
                    {
                        SetPropertyValue(obj, alias[j], value);
                    }
                    catch { }
                } 
                returnObj.Add(obj);
            }
            return returnObj;
        }
        #endregion

        #region 转换为对象List

        #region 转为任意对象(任意属性)
        internal static List<object> ConvertTo<N>(List<N> list, Type type) where N : class
        {
            // A null list gives null, and an empty list gives an empty list.
            if (list == null)
            {
                return null;
            }
            List<object> returnObj = new List<object>();
            for (int i = 0; i < list.Count; i++)
            {
                // Each item must be non-null, because the per-item overload calls GetType on it.
                object obj = ConvertTo<N>(list[i], type);
                returnObj.Add(obj);
            }
            return returnObj;
        }
        #endregion

        #region 转为强类型
        internal static List<M> ConvertTo<N,M>(List<N> list) where N : class where M : class
        {
            if (list == null)
            {
                return null;
            }             
            // Each item goes through the single-object overload, so only same-named properties are
            // filled and the rest keep defaults.
            return list.ConvertAll(new Converter<N, M>(ConvertTo<N, M>)); 
        }

        #endregion

        #region DataRow转换成对象
        internal static M ConvertTo<M>(DataRow row) where M : class
        {
            Type type = typeof(M);
            // M needs a public parameterless constructor.
            object obj = CreateInstance(type);
            List<EmitPropertyInfo> tProperties = TypeMap.Instance().GetProperties(type);
            for (int i = 0; i < tProperties.Count; i++)
            {
                EmitPropertyInfo property = tProperties[i];
                // DataColumnCollection.Contains ignores case, so a column "id" fills property Id.
                if (!row.Table.Columns.Contains(property.PropertyName))
                {
                    continue;
                }
                // A database null comes back as DBNull.Value, not null, so it passes this check;
                // when DBNull cannot be assigned to the property, the set throws, the exception is
                // swallowed and the default stays.
                object value = row[property.PropertyName];
                if (value == null)
                    continue;
                try
                {
                    SetPropertyValue(obj, property.PropertyName, value);
                }
                catch
                {
                }
            }
            return obj as M;
        }
        #endregion
        #region 把任意类型的对象转换成强类型
        /// <summary>
        ///把任意类型的对象转换成强类型 双方对象属性一致的会被赋值
        /// </summary>
        /// <param name="entity">任意类型对象</param>
        internal static M ConvertTo<N, M>(N  entity) where N :class where M :class
        {
            // The object is created from typeof(M), so the cast succeeds and the result is never
            // null.
            return ConvertTo(entity,typeof(M)) as M; 
        }

        /// <summary>
        /// 把任意类型对象转换指定类型的对象 输出类型的属性有值 对应的输入类型的属性值被赋值 依据属性名
        /// </summary>
        internal static object ConvertTo<N>(N entity, Type type) where N : class
        {
            // The empty result is created first, so properties with no source value keep the
            // defaults of the created type.
            object obj = CreateInstance(type);
            // entity must not be null. The property lists are TypeMap's shared cached lists and
            // are only read here.
            List<EmitPropertyInfo> sProperties = TypeMap.Instance().GetProperties(entity.GetType());
            List<EmitPropertyInfo> tProperties = TypeMap.Instance().GetProperties(type);
            for (int i = 0; i < tProperties.Count; i++)
            {
                EmitPropertyInfo pro = tProperties[i];
                // Names match case-sensitively, and the source list is searched linearly for each
                // target property.
                EmitPropertyInfo mostProperty = sProperties.Where(n => n.PropertyName == pro.PropertyName).FirstOrDefault();
                if (mostProperty == null)
                {
                    continue;
                }
                object value = GetPropertyValue(entity, mostProperty.PropertyName);
                if (value == null)
                    continue;
                try
                {
                    // A value whose type differs from the target property, such as an int read for
                    // a string property, makes the set throw; the catch drops it and leaves the
                    // default.
                    SetPropertyValue(obj, pro.PropertyName, value);
                }
                catch (Exception ex)
                {
                }

            }
            return obj;
        } 
        #endregion
        #endregion

        #region 通过反射创建类或添加属性
        /// <summary>
        ///创建类
        /// </summary>
        internal static Type BuildType(string className)
        {
            AppDomain myDomain = Thread.GetDomain();
            AssemblyName myAsmName = new AssemblyName();
            myAsmName.Name = "DynamicAssembly";

            // Every call defines a separate dynamic assembly with the same name, so types are not
            // reused between calls unless the caller caches them.
            AssemblyBuilder asmBuilder = myDomain.DefineDynamicAssembly(myAsmName, AssemblyBuilderAccess.RunAndSave);
            ModuleBuilder modBuilder = asmBuilder.DefineDynamicModule(myAsmName.Name, myAsmName.Name + ".dll");
            // The type has no members beyond the default constructor that CreateType adds.
            TypeBuilder typeBuilder = modBuilder.DefineType(className, TypeAttributes.Public);
            return typeBuilder.CreateType();
        }

        /// <summary>
        /// 重载
        /// </summary>
        internal static Type AddProperty(Type classType, List<EmitPropertyInfo> properties)
        { 
            //把原来的属性加入到集合中，一起共同创建新的类
            MergeProperty(classType, properties);  
            // MergeProperty appends the class's own properties not already named in the caller's
            // list, after the added ones, and the combined list defines the new type.
            return AddPropertyToType(classType, properties);
        } 

        /// <summary>
        /// 重载
        /// </summary>
        /// <param name="classType">类</param>
        /// <param name="property">属性</param>
        internal static Type AddProperty(Type classType, EmitPropertyInfo property)
        {
            // The single property goes first, so when the class already has a property of that
            // name, this definition and its type replace the class's one.
            List<EmitPropertyInfo> properties = new List<EmitPropertyInfo>();
            properties.Add(property);
            MergeProperty(classType, properties);
            return AddPropertyToType(classType, properties);
        }

        /// <summary>
        /// 合并属性
        /// </summary>
        private static void MergeProperty(Type t, List<EmitPropertyInfo> properties)
        {
            // Only public properties are taken, inherited ones included; methods and fields of t
            // are not carried over.
            PropertyInfo[] originalProperties = t.GetProperties();
            for (int i = 0; i < originalProperties.Length; i++)
            {
                PropertyInfo originalProperty = originalProperties[i];
                // Names already in the list are skipped so the caller's definition wins, and the
                // list is changed in place.
                if (properties.Any(p => p.PropertyName == originalProperty.Name))
                    continue;
                // Types are stored by assembly-qualified name so that Type.GetType can resolve
                // them from any loaded assembly when the type is emitted.
                EmitPropertyInfo property = new EmitPropertyInfo(originalProperty.PropertyType.AssemblyQualifiedName, originalProperty.Name);
                properties.Add(property);
            }
        }

        /// <summary>
        /// 为构建类添加属性(通过TypeBuilder)
        /// </summary>
        private static void AddPropertyToTypeBuilder(TypeBuilder myTypeBuilder, List<EmitPropertyInfo> properties)
        {
            foreach (EmitPropertyInfo property in properties)
            {
                // The field name is the property name with a lower-case first letter, so Name
                // gives name.
                FieldBuilder customerNameBldr = myTypeBuilder.DefineField(
               property.FieldName,
               Type.GetType(property.Type),
                   FieldAttributes.Private);
                PropertyBuilder custNamePropBldr = myTypeBuilder.DefineProperty(property.PropertyName, System.Reflection.PropertyAttributes.HasDefault, Type.GetType(property.Type), null);

                // Public, HideBySig and SpecialName match the attributes the C# compiler gives
                // property accessors.
                MethodAttributes getSetAttr = MethodAttributes.Public | MethodAttributes.HideBySig | MethodAttributes.SpecialName;

                MethodBuilder custNameGetPropMthdBldr = myTypeBuilder.DefineMethod(property.GetPropertyMethodName,getSetAttr, Type.GetType(property.Type), Type.EmptyTypes);

                ILGenerator custNameGetIL = custNameGetPropMthdBldr.GetILGenerator();
                try
                {
                    // Getter body: load this, load the backing field and return it.
                    custNameGetIL.Emit(OpCodes.Ldarg_0);
                    custNameGetIL.Emit(OpCodes.Ldfld, customerNameBldr);
                    custNameGetIL.Emit(OpCodes.Ret);
                }
                catch { }

                MethodBuilder custNameSetPropMthdBldr = myTypeBuilder.DefineMethod(property.SetPropertyMethodName,getSetAttr, null, new Type[] {Type.GetType(property.Type)});

                ILGenerator custNameSetIL = custNameSetPropMthdBldr.GetILGenerator();
                // Setter body: load this and the value argument, then store the value into the
                // backing field.
                custNameSetIL.Emit(OpCodes.Ldarg_0);
                custNameSetIL.Emit(OpCodes.Ldarg_1);
                custNameSetIL.Emit(OpCodes.Stfld, customerNameBldr);
                custNameSetIL.Emit(OpCodes.Ret);

                // Binding the methods to the PropertyBuilder is what makes reflection and
                // InvokeMember see them as the property's accessors.
                custNamePropBldr.SetGetMethod(custNameGetPropMthdBldr);
                custNamePropBldr.SetSetMethod(custNameSetPropMthdBldr);
            } 
        }

        /// <summary>
        /// 添加属性到类型
        /// </summary>
        internal static Type AddPropertyToType(Type classType, List<EmitPropertyInfo> properties)
        {
            AppDomain myDomain = Thread.GetDomain();
            AssemblyName myAsmName = new AssemblyName();
            myAsmName.Name = "DynamicAssembly";

            AssemblyBuilder asmBuilder = myDomain.DefineDynamicAssembly(myAsmName, AssemblyBuilderAccess.RunAndSave);
            ModuleBuilder modBuilder = asmBuilder.DefineDynamicModule(myAsmName.Name, myAsmName.Name + ".dll");
            // The new type keeps classType's full name but lives in a new assembly and derives
            // only from object, so it cannot be cast to classType, and results are handed out as
            // object.
            TypeBuilder typeBuilder = modBuilder.DefineType(classType.FullName, TypeAttributes.Public);

            AddPropertyToTypeBuilder(typeBuilder, properties);

            return typeBuilder.CreateType();
        }

        /// <summary>
        /// 构建在type类型上添加数据对象类型中dataNeed属性的新类型 已缓存则直接返回缓存的类型
        /// </summary>
        private static Type GetNewType(Type type, string[] dataNeed, Type dataType,string[] alias)
        {
            // The cache key holds the full type name, the data type, the dataNeed names in their
            // order and the aliases. The map compares it case-insensitively and also checks that
            // the cached type adds the same set of dataNeed names.
            string cacheName = type.FullName + "|" + dataType.AssemblyQualifiedName + "|" + string.Join(",", dataNeed)
                + (alias == null ? "" : "|" + string.Join(",", alias));
            // queryFields is null both here and on store, so entries from this method only match
            // lookups without query fields.
            TextTypeMap textMap = TypeMap.Instance().GetNewType(cacheName, dataNeed, null);
            List<EmitPropertyInfo> forAdd = new List<EmitPropertyInfo>();
            if (textMap != null)
            {
                return textMap.Type;
            }
            else
            {
                List<EmitPropertyInfo> dataProperties = TypeMap.Instance().GetProperties(dataType); 
                for (int i = 0; i < dataNeed.Length; i++)
                {
                    // Names missing from dataType are skipped, so the new type may add fewer
                    // properties than dataNeed lists.
                    EmitPropertyInfo neededProperty = dataProperties.Where(n => n.PropertyName == dataNeed[i]).FirstOrDefault();
                    if (neededProperty == null)
                    {
                        continue;
                    }
                    // The added property takes the alias name but the data property's type.
                    forAdd.Add(new EmitPropertyInfo()
                    {
                        PropertyName = alias==null? dataNeed[i]:alias[i],
                        Type = neededProperty.Type
                    });
                }   
                // Example: type Order {Id, Total}, dataType Customer {Id, Name}, dataNeed ["Name"]
                // and alias ["CustomerName"] give a type named Order with CustomerName (string),
                // Id and Total.
                Type newType = AddProperty(type, forAdd);
                // Stored under the same key and dataNeed, so the next call with them returns this
                // type.
                TypeMap.Instance().SetNewType(cacheName, dataNeed, newType,null,null);
                return newType;
            }
        }

        #endregion
        #region 判断类或对象是否有此属性名
        /// <summary>
        /// 判断属性是否存在(大小写-敏感)
        /// </summary>
        /// <param name="target">类或对象</param>
        public static bool HasProperty(object target, string propertyName)
        {
            // A null target or name gives false rather than throwing.
            if (target == null || propertyName == null)
            {
                return false;
            }
            PropertyInfo[] properties = target.GetType().GetProperties().ToArray();
            for (int i = 0; i < properties.Length; i++)
            {
                // Only the argument is trimmed and the compare is case-sensitive: " Id " matches
                // Id, but "id" does not.
                if (properties[i].Name == propertyName.Trim())
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }


    
    /// <summary>
    /// Describes one property to emit: its type as a name string for Type.GetType and its property
    /// name, from which the field and accessor names are derived.
    /// </summary>
    internal class EmitPropertyInfo
    {
        private string _propertyName;
        private string _typeName;
        public EmitPropertyInfo() { }
        public EmitPropertyInfo(string type, string propertyName)
        {
            _typeName = type;
            _propertyName = propertyName;
        }
        /// <summary>
        /// 对象类型
        /// </summary>
        public string Type
        {
            get { return _typeName; }
            set { _typeName = value; }
        }
        /// <summary>
        /// 属性名
        /// </summary>
        public string PropertyName
        {
            get { return _propertyName; }
            set { _propertyName = value; }
        }
        public string FieldName
        {
            get
            {
                // An empty name gives an empty field name, and a null name throws here.
                if (_propertyName.Length < 1) return "";
                return _propertyName.Substring(0, 1).ToLower() + _propertyName.Substring(1);
            }
        }

        public string SetPropertyMethodName
        {
            // The get_ and set_ prefixes follow the names the C# compiler gives accessors.
            get { return "set_" + this.PropertyName; }
        }

        public string GetPropertyMethodName
        {
            get { return "get_" + this.PropertyName; }
        }

    } 
    /// <summary>
    /// Process-wide caches of per-type property lists and of built types with the fields they
    /// added.
    /// </summary>
    internal class TypeMap
    {
        private TypeMap() { }

        private static Dictionary<string, List<EmitPropertyInfo>> _dictOrignal;
        /// <summary>
        /// Built types keyed by a generated Guid string; lookups scan all entries and match by type
        /// name and field sets, not by this key.
        /// </summary>
        private static Dictionary<string, TextTypeMap> _dictNew;
        private static TypeMap _instance;
        internal static TypeMap Instance()
        {
            // The dictionaries are created together with the instance, so they exist before any
            // method uses them.
            if (_instance == null)
            {
                _dictOrignal = new Dictionary<string, List<EmitPropertyInfo>>();
                _dictNew = new Dictionary<string, TextTypeMap>();
                _instance = new TypeMap();
            }
            return _instance;
        }

        internal void SetNewType(string typeName, string[] addFields, Type type,List<EntityTextField> textFields,string[] queryFields)
        {
           // An existing entry with the same name and field sets is replaced under its key;
           // otherwise a new Guid key is made.
           var match = GetNewTypeMap(typeName, addFields,queryFields);
            TextTypeMap map = new TextTypeMap();
            // The name is stored in lower case to match the lower-cased comparison in
            // GetNewTypeMap.
            map.TypeName = typeName.ToLower();
            map.Type = type;
            map.AdditionProperties = ToDict(addFields);
            map.TextFields = textFields;
            map.QueryField = queryFields;

            string guid = match.Key;
            if (match.Value==null)
            {
                guid = Guid.NewGuid().ToString();
                _dictNew.Add(guid, map);
            }
            else
            {
                _dictNew[guid] = map;
            } 
        }

        internal TextTypeMap GetNewType(string typeName, string[] addFields, string[] queryFields)
        {
            var match = GetNewTypeMap(typeName, addFields, queryFields); 
            // The default pair from GetNewTypeMap has a null Value, which is returned as null.
            if (match.Value == null)
                return null;
            else
                return match.Value;
        }

        private KeyValuePair<string,TextTypeMap> GetNewTypeMap(string typeName, string[] addFields, string[] queryFields)
        {
            // An empty name or null addFields give the default pair with null key and value, so
            // such entries can be stored but are never found.
            if (string.IsNullOrWhiteSpace(typeName) || addFields == null)
            {
                return new KeyValuePair<string, TextTypeMap>();
            }
            typeName = typeName.ToLower();
            foreach (KeyValuePair<string,TextTypeMap> item in _dictNew)
            {
                TextTypeMap map = item.Value;
                if (map==null ||  map.TypeName.ToLower() != typeName)
                {
                    continue;
                }
                if (IsMatch(addFields, map,queryFields))
                    return item;
            }
            return new KeyValuePair<string, TextTypeMap>();
        }

        private bool IsMatch(string[] addFields,TextTypeMap item,string[] queryFields)
        { 
            // addFields must equal the stored set: same count, and every name a key. Order does
            // not matter, but case does; stored {A, B} matches [B, A] but not [A] or [a, B].
            if (item.AdditionProperties == null || addFields == null || item.AdditionProperties.Count != addFields.Length)
                return false;

            for (int i = 0; i < addFields.Length; i++)
            {
                if (!item.AdditionProperties.ContainsKey(addFields[i]))
                {
                    return false;
                }
            }
            // Query fields match when both are null, or when they have the same count and every
            // asked name is in the stored array.
            if (queryFields == null && item.QueryField != null)
                return false;
            if (queryFields != null && item.QueryField == null)
                return false;
            if (queryFields != null)
            {
                if (queryFields.Length != item.QueryField.Length) return false;
                for (int i = 0; i < queryFields.Length; i++)
                {
                    if (Array.IndexOf(item.QueryField, queryFields[i]) < 0)
                        return false;
                }
            }
            return true;            
        }

        private Dictionary<string, string> ToDict(string[] addFields)
        {
            if (addFields == null)
                return null;
            Dictionary<string, string> dict = new Dictionary<string, string>();
            for (int i = 0; i < addFields.Length; i++)
            {
                // A repeated name in addFields makes Dictionary.Add throw ArgumentException.
                dict.Add(addFields[i], "");
            }
            return dict;
        }
        internal List<EmitPropertyInfo> GetProperties(Type type)
        {
            string assemblyName = (type.Assembly.FullName);
            // The key is the assembly full name plus the full type name and its runtime handle. The
            // first list built for a key is returned from then on.
            string key = assemblyName + "_" + type.FullName + "_" + type.TypeHandle.Value;
            // Callers get the cached list itself, so changing it would change every later result
            // for that type.
            if (_dictOrignal.ContainsKey(key))
                return _dictOrignal[key];
            PropertyInfo[] properties = type.GetProperties();
            List<EmitPropertyInfo> result = new List<EmitPropertyInfo>();
            // Entries follow the order that GetProperties returns.
            for (int i = 0; i < properties.Length; i++)
            {
                result.Add(new EmitPropertyInfo
                {
                    PropertyName = properties[i].Name,
                    Type = properties[i].PropertyType.AssemblyQualifiedName
                });
            }
            _dictOrignal.Add(key, result);
            return result;
        }
    }
    /// <summary>
    /// Record for one built type: lower-cased cache name, the added field names as dictionary keys,
    /// optional query and text fields, and the Type itself.
    /// </summary>
    public class TextTypeMap
    {
        public string TypeName { get; set; }

        public Dictionary<string, string> AdditionProperties { get; set; }

        public string[] QueryField { get; set; }

        public Type Type { get; set; }

        public List<EntityTextField> TextFields { get; set; }
    } 
}
