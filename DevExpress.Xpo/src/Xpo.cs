using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Reflection;
using System.Xml;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Helpers;
using DevExpress.Xpo.Exceptions;
using DevExpress.Xpo.Generators;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Logger;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;
using DevExpress.Xpo.DB.Exceptions;

namespace DevExpress.Xpo {
    /// <summary>
    /// Classes tagged with this attribute are mapped to the given database table.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never),
    AttributeUsage(AttributeTargets.Class, Inherited=true)]
    sealed public class MapToAttribute : Attribute {
        string mappingName;
        /// <summary>
        /// Gets a database table name.
        /// </summary>
        /// <value>The database table name.</value>
        public string MappingName {
            get {return mappingName;}
        }
        private MapToAttribute(XmlNode attributeNode) {
            mappingName = attributeNode.Attributes["MappingName"].Value;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MapToAttribute"/> class.
        /// </summary>
        /// <param name="mappingName">A database table name that should be mapped.</param>
        [Obsolete("Please use Persistent attribute with mapTo parameter instead")]
        public MapToAttribute(string mappingName) { 
            this.mappingName=mappingName;
        }
    }

    /// <summary>
    /// Properties or fields tagged with this attribute use the given storage size in the underlying database.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    sealed public class SizeAttribute : Attribute {
        /// <summary>
        /// Specifies the unlimited number of characters.
        /// </summary>
        public const int Unlimited = -1;
        /// <summary>
        /// Size used for string members when no explicit size is given.
        /// </summary>
        public const int DefaultStringMappingFieldSize = 100;
        public int Size {
            get { return size; }
        }
        int size = 0;
        private SizeAttribute(XmlNode attributeNode) { 
            string termInternal = attributeNode.Attributes["Size"].Value;
            // The text "Unlimited" maps to -1, the same value as the Unlimited constant; any other
            // text must parse as an integer or Convert throws.
            size = termInternal == "Unlimited" ? -1 : System.Convert.ToInt32(termInternal);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SizeAttribute"/> class.
        /// </summary>
        /// <param name="size">Storage size.</param>
        public SizeAttribute(int size) {
            this.size = size;
        }
    }

    /// <summary>
    /// Properties tagged with this attribute are loaded on-demand.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    sealed public class DelayedAttribute : Attribute {
        string fieldName;
        string groupName;

        /// <summary>
        /// Both XML attributes are optional; a missing one leaves the field null, as the
        /// parameterless constructor does.
        /// </summary>
        private DelayedAttribute(XmlNode attributeNode) {
            XmlAttribute fieldNameAttr = attributeNode.Attributes["FieldName"];
            if (fieldNameAttr != null)
                fieldName = fieldNameAttr.Value;
            XmlAttribute groupNameAttr = attributeNode.Attributes["GroupName"];
            if (groupNameAttr != null)
                groupName = groupNameAttr.Value;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DelayedAttribute"/> class.
        /// </summary>
        public DelayedAttribute()
            : this(null, null) {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DelayedAttribute"/> class.
        /// </summary>
        /// <param name="fieldName">Name of the custom load-on-demand field.</param>
        public DelayedAttribute(string fieldName)
            : this(fieldName, null) {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DelayedAttribute"/> class.
        /// </summary>
        /// <param name="fieldName">Name of the custom load-on-demand field.</param>
        /// <param name="groupName">Name of the group the load-on-demand field is associated with.</param>
        public DelayedAttribute(string fieldName, string groupName) {
            this.fieldName = fieldName;
            this.groupName = groupName;
        }
        /// <summary>
        /// Gets the associated load-on-demand field name.
        /// </summary>
        /// <value>The name of the custom load-on-demand field.</value>
        public string FieldName {
            get { return fieldName; }
        }
        /// <summary>
        /// Gets the load-on-demand fields group name.
        /// </summary>
        /// <value>The load-on-demand fields group name.</value>
        public string GroupName {
            get { return groupName; }
        }
    }

    /// <summary>
    /// Properties tagged with this attribute hold the result of the expression specified through the alias string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    sealed public class PersistentAliasAttribute : Attribute {

        string _aliasExpression;
        CriteriaOperator _expression;
        private PersistentAliasAttribute(XmlNode attributeNode) {
            _aliasExpression = attributeNode.Attributes["AliasExpression"].Value;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="PersistentAliasAttribute"/> class.
        /// </summary>
        /// <param name="aliasExpression">The alias expression.</param>
        public PersistentAliasAttribute(string aliasExpression) { 
            this._aliasExpression=aliasExpression;
        }
        /// <summary>
        /// Retrieves the associated alias expression.
        /// </summary>
        /// <value>The alias expression.</value>
        public string AliasExpression {
            get { return _aliasExpression; }
        }
        /// <summary>
        /// Parsed once on first access and cached, so later changes cannot affect it; a parse
        /// failure throws on each access until one succeeds.
        /// </summary>
        internal CriteriaOperator Criteria {
            get {
                if (object.ReferenceEquals(_expression, null))
                    _expression = CriteriaOperator.Parse(AliasExpression);
                return _expression;
            }
        }
    }

    /// <summary>
    /// A class, property or field tagged with this attribute provides a name-value pair.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field,Inherited = true, AllowMultiple = true)]
    sealed public class CustomAttribute : Attribute {
        string theName;
        string theValue;
        /// <summary>
        /// Retrieves the name associated with the custom name-value pair.
        /// </summary>
        /// <value>The custom attribute name.</value>
        public string Name {
            get { return theName; }
        }
        /// <summary>
        /// Retrieves the value associated with the custom name-value pair.
        /// </summary>
        /// <value>The custom attribute value.</value>
        public string Value {
            get { return theValue; }
        }
        private CustomAttribute(XmlNode attributeNode) {
            theName = attributeNode.Attributes["Name"].Value;
            theValue = attributeNode.Attributes["Value"].Value;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomAttribute"/> class.
        /// </summary>
        /// <param name="theName">The custom name-value pair name.</param>
        /// <param name="theValue">The custom name-value pair value.</param>
        public CustomAttribute(string theName, string theValue) {
            this.theName = theName;
            this.theValue = theValue;
        }
    }

    /// <summary>
    /// Properties or fields tagged with this attribute are kept as indexed when a database table is created. Indexes can be either unique or non-unique. Also, indexes on more than one field are also supported.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    sealed public class IndexedAttribute : Attribute {
        bool unique;
        string name;
        /// <summary>
        /// A boolean value that indicates whether a unique index should be created.
        /// </summary>
        public bool Unique {
            get { return unique; }
            set { unique = value; }
        }
        /// <summary>
        /// Returns the name of the index.
        /// </summary>
        public string Name {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Returns a collection of the additional fields for which the index is defined.
        /// </summary>
        /// <value>The collection of additional fields.</value>
        public StringCollection AdditionalFields {
            get { return additionalFields; }
        }
        StringCollection additionalFields = new StringCollection();
        /// <summary>
        /// Unique and Name are optional; only the first AdditionalFields child is read, and only
        /// its "string" children become field names.
        /// </summary>
        private IndexedAttribute(XmlNode attributeNode) {
            if (attributeNode.Attributes["Unique"] != null)
                unique = System.Convert.ToBoolean(attributeNode.Attributes["Unique"].Value);
            if (attributeNode.Attributes["Name"] != null)
                name = attributeNode.Attributes["Name"].Value;
            XmlNode additionalFieldsNode = null;
            foreach (XmlNode n in attributeNode.ChildNodes) {
                if (n.Name == "AdditionalFields") {
                    additionalFieldsNode = n;
                    break;
                }
            }
            if (additionalFieldsNode != null)
                foreach (XmlNode n in additionalFieldsNode.ChildNodes) {
                    if (n.Name == "string") {
                        additionalFields.Add(n.InnerText);
                    }
                }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IndexedAttribute"/> class.
        /// </summary>
        /// <param name="additionalFields">The collection of the <b>additional fields</b> for which an index is defined. The values are separated by ';'.</param>
        public IndexedAttribute(string additionalFields) : this(additionalFields.Split(';')) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="IndexedAttribute"/> class.
        /// </summary>
        public IndexedAttribute() {
            unique = false;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IndexedAttribute"/> class.
        /// </summary>
        /// <param name="additionalFields">The collection of the <b>additional fields</b> for which an index is defined.</param>
        public IndexedAttribute(params string[] additionalFields) {
            unique = false;
            this.additionalFields.AddRange(additionalFields);
        }
    }
    
    /// <summary>
    /// Specifies whether classes, properties or fields tagged with this attribute are visible at design time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    sealed public class MemberDesignTimeVisibilityAttribute : Attribute {
        bool isVisible = true;
        private MemberDesignTimeVisibilityAttribute(XmlNode attributeNode) {
            if (attributeNode.Attributes["IsVisible"] != null)
                isVisible = System.Convert.ToBoolean(attributeNode.Attributes["IsVisible"].Value);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MemberDesignTimeVisibilityAttribute"/> class.
        /// </summary>
        public MemberDesignTimeVisibilityAttribute() { 
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MemberDesignTimeVisibilityAttribute"/> class.
        /// </summary>
        /// <param name="isVisible">Specifies whether or not a class, property or field is to be displayed.</param>
        public MemberDesignTimeVisibilityAttribute(bool isVisible) {
            this.isVisible = isVisible;
        }
        /// <summary>
        /// Specifies whether or not a given property or field of a persistent class is to be displayed at design-time. Returns a value obtained from a corresponding constructor.
        /// </summary>
        public bool IsVisible {
            get { return isVisible; }
        }
    }
    
    /// <summary>
    /// Properties or fields tagged with this attribute are not created as foreign keys when a database schema is to be created.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    sealed public class NoForeignKeyAttribute : Attribute {
        /// <summary>
        /// Initializes a new instance of the <see cref="NoForeignKeyAttribute"/> class.
        /// </summary>
        public NoForeignKeyAttribute() { }
    }

    /// <summary>
    /// Classes tagged with this attribute use deferred deletion.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class DeferredDeletionAttribute : Attribute {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeferredDeletionAttribute"/> class.
        /// </summary>
        public DeferredDeletionAttribute() { }
    }

    /// <summary>
    /// Properties or fields tagged with this attribute are displayed using a given name in the designer. This is useful when a real name is inconvenient to use for some reason.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property|AttributeTargets.Field, Inherited = true)]
    public class DisplayNameAttribute : Attribute {
        string displayName;
        private DisplayNameAttribute(XmlNode attributeNode) {
            if (attributeNode.Attributes["DisplayName"] != null)
                displayName = attributeNode.Attributes["DisplayName"].Value;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayNameAttribute"/> class.
        /// </summary>
        public DisplayNameAttribute() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayNameAttribute"/> class.
        /// </summary>
        /// <param name="displayName">Display name</param>
        public DisplayNameAttribute(string displayName) {
            this.displayName = displayName;
        }
        /// <summary>
        /// Specifies the display property or field - a name in the designer.
        /// </summary>
        public virtual string DisplayName {
            get { return displayName; }
        }
    }

    /// <summary>
    /// Specifies the default autogenerate behavior for all fields within the class scope.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class DefaultMembersPersistenceAttribute : Attribute {
        DefaultMembersPersistence defaultPersistence;
        /// <summary>
        /// Specifies the default autogenerate behavior for all fields within the class scope.
        /// </summary>
        public DefaultMembersPersistence DefaultMembersPersistence {
            get { return defaultPersistence; }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultMembersPersistenceAttribute"/> class.
        /// </summary>
        /// <param name="defaultPersistence">Specifies the default autogenerate behavior for all fields within the class scope.</param>
        public DefaultMembersPersistenceAttribute(DefaultMembersPersistence defaultPersistence) {
            this.defaultPersistence = defaultPersistence;
        }
        private DefaultMembersPersistenceAttribute(XmlNode attributeNode) {
            // Matching is case-sensitive, so the XML value must spell an enum member exactly or
            // Enum.Parse throws.
            this.defaultPersistence = (DefaultMembersPersistence)Enum.Parse(typeof(DefaultMembersPersistence), attributeNode.Attributes["DefaultMembersPersistence"].Value, false);
        }
    }
}

namespace DevExpress.Xpo.Helpers {
    /// <summary>
    /// A session that uses the design-time dictionary of its site.
    /// </summary>
    [ToolboxItem(false)]
    public sealed class DefaultSession : Session {
        /// <summary>
        /// Initializes a new instance of the <see cref="DevExpress.Xpo.Helpers.DefaultSession">DefaultSession</see> class.
        /// </summary>
        /// <param name="site">The site of the session.</param>
        public DefaultSession(ISite site) {
            Site = site;
        }
        /// <summary>
        /// Retrieves the design-time dictionary created for the session's site.
        /// </summary>
        public override DevExpress.Xpo.Metadata.XPDictionary Dictionary {
            // Built lazily on first access from the current Site, so setting Site afterwards does
            // not rebuild an existing dictionary.
            get {
                if (dict == null) {
                    dict = Session.CreateDesignTimeDictionary(Site);
                }
                return dict;
            }
        }
    }

    /// <summary>
    /// Placed for XPO inner use only.
    /// </summary>
    public sealed class SessionCache {
        public ObjectCache loadedObjects;
        public ArrayList collections = new ArrayList();
        /// <summary>
        /// Weak caching lets unreferenced loaded objects be collected; any other behavior keeps
        /// them alive until Clear.
        /// </summary>
        public SessionCache(XPDictionary dictionary, CacheBehavior cacheBehavior) {
            if (cacheBehavior == CacheBehavior.Weak)
                loadedObjects = new WeakObjectCache(dictionary);
            else
                loadedObjects = new StrongObjectCache(dictionary);
        }
        public void Clear() {
            collections.Clear();
            loadedObjects.Clear();
        }
        public void Compact() {
            loadedObjects.Compact();
        }
        public object GetLoadedObjectByKey(XPClassInfo ci, object key) {
            return loadedObjects.Get(ci, key);
        }
    }

    /// <summary>
    /// Placed for XPO inner use only.
    /// </summary>
    public sealed class XPObjectTypesManager {
        Session managedSession;
        Hashtable loadedTypes;
        Hashtable loadedTypesId;
        volatile bool typesLoaded;
        public XPObjectTypesManager(Session session) {
            managedSession = session;
        }
        /// <summary>
        /// Double-checked load: the unlocked read skips the lock once loaded, and the second check
        /// inside stops two threads from both filling the tables.
        /// </summary>
        private Hashtable GetAllTypes() {
            if (typesLoaded)
                return loadedTypes;
            lock (this) {
                if (loadedTypes == null) {
                    loadedTypes = new Hashtable();
                    loadedTypesId = new Hashtable();
                    XPClassInfo ci = managedSession.GetClassInfo(typeof(XPObjectType));
                    // The record for XPObjectType itself is put in first, so it is known even when
                    // reading the type table fails.
                    XPObjectType currentTypeInfo = new XPObjectType(managedSession, ci.AssemblyName, ci.FullName);
                    loadedTypes[currentTypeInfo.TypeClassInfo] = currentTypeInfo;
                    try {
                        ICollection objectTypesList = managedSession.GetObjects(ci, null, null, 0, null, false);
                        FillLoadedTypes(objectTypesList);
                    } catch (SchemaCorrectionNeededException) {
                    }
                    typesLoaded = true;
                }
            }
            return loadedTypes;
        }
        /// <summary>
        /// Repeats passes until one adds nothing; touching the newly added class infos can make
        /// records valid that were not in the earlier pass. Invalid records are never added.
        /// </summary>
        private void FillLoadedTypes(ICollection objectTypesList) {
            ArrayList validOtList1 = new ArrayList(objectTypesList);
            ArrayList validOtList2 = new ArrayList(objectTypesList.Count);
            while (true) {
                bool done = false;
                // Walks backwards so RemoveAt does not shift the items still to be visited.
                for (int i = validOtList1.Count - 1; i >= 0; i--) {
                    XPObjectType ot = (XPObjectType)validOtList1[i];
                    if (ot.IsValidType) {
                        loadedTypes[ot.TypeClassInfo] = ot;
                        loadedTypesId[ot.Oid] = ot;
                        validOtList2.Add(ot.TypeClassInfo);
                        validOtList1.RemoveAt(i);
                        done = true;
                    }
                }
                if (!done)
                    return;
                Hashtable visited = new Hashtable();
                foreach (XPClassInfo ci in validOtList2)
                    ci.TouchRecursive(visited);
                validOtList2.Clear();
            }
        }
        public void EnsureIsTypedObjectValid() {
            GetAllTypes();
        }
        public Hashtable AllTypes {
            get {
                return GetAllTypes();
            }
        }
        public XPObjectType GetObjectType(int id) {
            GetAllTypes();
            // Id hits are served from the cache; a miss is read from the store and cached, or
            // throws when the record is absent or names an unusable type.
            XPObjectType res = (XPObjectType)loadedTypesId[id];
            if (res != null)
                return res;
            lock (this) {
                res = (XPObjectType)managedSession.GetObjectByKey(managedSession.Dictionary.GetClassInfo(typeof(XPObjectType)), id);
                if (res != null && res.IsValidType) {
                    loadedTypes[res.TypeClassInfo] = res;
                    loadedTypesId[res.Oid] = res;
                    return res;
                }
                else
                    throw new TypeNotFoundException(id);
            }
        }
        /// <summary>
        /// On a miss the record is first searched in the store by type and assembly name, and
        /// created only when none exists.
        /// </summary>
        public XPObjectType GetObjectType(XPClassInfo objectType) {
            XPObjectType ti = (XPObjectType)GetAllTypes()[objectType];
            if (ti == null) {
                lock (this) {
                    ti = (XPObjectType)managedSession.FindObject(typeof(XPObjectType), CriteriaOperator.And(new BinaryOperator("TypeName", objectType.FullName), new BinaryOperator("AssemblyName", objectType.AssemblyName)));
                    if (ti == null) {
                        ti = new XPObjectType(managedSession, objectType.AssemblyName, objectType.FullName);
                        // Reference types are set up before the save so references from this type
                        // resolve while the new record is stored.
                        objectType.GetRefTypes(); // init ReferenceType's for references from this type
                        // Saved through a separate session on the same data layer, so the record
                        // is committed alone, apart from this session's pending work; it is then
                        // put in this session's cache under its new key.
                        using (Session tmp = new Session(managedSession.DataLayer)) {
                            tmp.Save(ti);
                        }
                        managedSession.Cache.loadedObjects.Add(ti, ti.Oid);
                    }
                    // Another path may have filled this class info between the unlocked read and
                    // this lock; the entry is then overwritten with the same record.
                    loadedTypes[objectType] = ti;
                }
            }
            return ti;
        }
    }
    /// <summary>
    /// Orders the session's pending objects so that an object is written after the objects it
    /// references, then builds the insert and update statements.
    /// </summary>
    class ProcessingSave {
        /// <summary>
        /// RefCount counts the pending objects this one references and that are not yet ordered;
        /// Refered lists the objects that reference this one.
        /// </summary>
        class Entry {
            public object Obj;
            public int RefCount;
            public Hashtable RefsList;
            public ArrayList Refered;
            public void AddRefered(object reff) {
                if (Refered == null)
                    Refered = new ArrayList(4);
                Refered.Add((object)reff);
            }
            public void AddRef(object reff) {
                if (RefsList == null)
                    RefsList = new Hashtable(4);
                RefCount++;
                RefsList.Add(reff, null);
            }
            public Entry(object obj) {
                Obj = obj;
            }   
        }
        IDictionary processedObjectsDictionary;
        ArrayList processedObjectsList;
        Session session;
        readonly DevExpress.Xpo.Generators.BatchWideDataHolder BatchWideData;
        private void FillRefs(XPClassInfo ci, object theObject, Entry entry) {
            foreach (XPMemberInfo prop in ci.ObjectProperties) {
                object reff = prop.GetValue(theObject);
                // Each referenced object is counted once even when several properties point to it,
                // and only if it is itself pending save.
                if (reff != null && (entry.RefsList == null || !entry.RefsList.ContainsKey(reff)))
                {
                    Entry lookForEntry = (Entry)(processedObjectsDictionary[reff]);
                    if (lookForEntry != null) {
                        lookForEntry.AddRefered(theObject);
                        entry.AddRef(reff);
                    }
                }
            }
        }
        /// <summary>
        /// Topological sort: objects with no unresolved references go first and release the objects
        /// that refer to them. When only cycles remain, one arbitrary object is forced out to break
        /// the cycle.
        /// </summary>
        private void Order() {
            ArrayList currentLeafs = new ArrayList();
            Hashtable refered = new Hashtable();
            foreach (DictionaryEntry dictEntry in processedObjectsDictionary) {
                if (((Entry)dictEntry.Value).RefCount == 0)
                    currentLeafs.Add((Entry)dictEntry.Value);
                else
                    refered.Add(dictEntry.Key, dictEntry.Value);
                
            }
            while (currentLeafs.Count > 0 || refered.Count > 0) {
                if (currentLeafs.Count > 0) {
                    Entry current = (Entry)currentLeafs[currentLeafs.Count - 1];
                    currentLeafs.RemoveAt(currentLeafs.Count - 1);
                    processedObjectsList.Add(current.Obj);
                    if (current.Refered != null) {
                        foreach (object referedObj in current.Refered) {
                            Entry refedEntry = (Entry)refered[referedObj];
                            if (refedEntry != null) {
                                refedEntry.RefCount--;
                                if (refedEntry.RefCount == 0) {
                                    refered.Remove(referedObj);
                                    currentLeafs.Add(refedEntry);
                                }
                            }
                        }
                    }
                } else {
                    // Enumeration stops right after the Remove, so the table is never changed
                    // while it is still being enumerated.
                    foreach(Entry entry in refered.Values) {
                        refered.Remove(entry.Obj);// remove cyclic refs
                        currentLeafs.Add(entry);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// After ordering, each object is moved back next to the nearest earlier object of the same
        /// class, as long as it does not pass an object it references; this groups same-class
        /// statements together.
        /// </summary>
        public ArrayList ProcessObjectList() {
            Order();

            int i = 0;
            while (i < processedObjectsList.Count) {
                object current = processedObjectsList[i];
                XPClassInfo ci = Session.GetClassInfo(current);
                IDictionary currentRefsList = ((Entry)processedObjectsDictionary[current]).RefsList;
                int j = i - 1;
                while (j >= 0) {
                    if (Session.GetClassInfo(processedObjectsList[j]) == ci) break;
                    // If a referenced object lies in between, the move is cancelled: j is reset so
                    // that after j++ it equals i and the object stays put.
                    if (currentRefsList != null && currentRefsList.Contains(processedObjectsList[j])) {
                        j = i - 1;
                        break;
                    }
                    j--;
                }
                j++;
                // With j == 0 no same-class object was found, so the object stays where it is.
                if (j != i && j != 0) {
                    processedObjectsList.RemoveAt(i);
                    processedObjectsList.Insert(j, current);
                } else
                    i++;
            }

            return ProcessCollectedObjects();
        }

        ArrayList insertList = new ArrayList();
        public ProcessingSave(Session session, DevExpress.Xpo.Generators.BatchWideDataHolder batchWideData) {
            this.session = session;
            this.BatchWideData = batchWideData;
            processedObjectsList = new ArrayList();
            processedObjectsDictionary = new Hashtable();
            object obj;
            // Objects marked for deletion are left out, so they are neither written nor counted as
            // references.
            foreach (object theObject in session.GetObjectsToSave()) {
                obj = theObject;
                if (!Session.IsObjectToDelete(obj)) {
                    processedObjectsDictionary.Add(obj, new Entry(obj));
                }
            }
            foreach (Entry entry in processedObjectsDictionary.Values) {
                obj = entry.Obj;
                FillRefs(session.GetClassInfo(obj), obj, entry);
            }
        }

        Session Session {
            get {return session;}
        }

        private void InternalInsertObject(ArrayList insertList, ArrayList updateList, object theObject) {
            XPClassInfo ci = Session.GetClassInfo(theObject);
            XPMemberInfo key = ci.KeyProperty;

            MemberInfoCollection members = new MemberInfoCollection(ci);
            MemberInfoCollection updatable = new MemberInfoCollection(ci);
            object refTemp;
            foreach (XPMemberInfo prop in Session.GetPropertiesListForUpdateInsert(theObject, false)) {
                // A non-key member mapped to the key's column is skipped so the column is not
                // written twice.
                if (key.MappingField == prop.MappingField && !object.ReferenceEquals(key, prop)) continue;
                if (prop.ReferenceType != null) {
                    refTemp = prop.GetValue(theObject);
                    // A reference to a new object not yet inserted in this batch cannot be written
                    // yet; it is set by a follow-up update after all inserts.
                    if (refTemp != null && Session.IsNewObject(refTemp) && !BatchWideData.IsObjectAlreadyInserted(refTemp))
                        updatable.Add(prop);
                    else
                        members.Add(prop);
                }
                else
                    members.Add(prop);
            }

            // Guid keys get a new value only when unset or empty; other auto keys must be identity
            // columns, filled in by the database.
            if (key.IsAutoGenerate) {
                if (key.MemberType == typeof(Guid)) {
                    object value = key.GetValue(theObject);
                    if (value == null || (Guid)value == Guid.Empty)
                        key.SetValue(theObject, XpoDefault.NewGuid());
                } else if (!key.IsIdentity)
                    throw new KeysAutogenerationNonSupportedTypeException(ci.FullName);
            } else {
                Session.CheckDuplicateObjectInCache(
                    theObject);
            }
            BatchWideData.RegisterInsertedObject(theObject);
            ArrayList insertStatement = InsertQueryGenerator.GenerateInsert(Session.Dictionary, BatchWideData, theObject, members);
            // Only the first statement's identity is checked; objects are collected in the same
            // order as result.Identities, which ProcessResults relies on.
            InsertStatement firstInsertStatement = (InsertStatement)insertStatement[0];
            if (!object.ReferenceEquals(firstInsertStatement.IdentityParameter, null))
                this.insertList.Add(theObject);
            insertList.AddRange(insertStatement);
            if (updatable.Count > 0)
                updateList.Add(new InsertUpdate(theObject, updatable));
        }
        
        private void InternalUpdateObject(ArrayList updateList, object theObject) {
            Session.CheckDuplicateObjectInCache(theObject);

            XPMemberInfo col = Session.GetClassInfo(theObject).OptimisticLockField;
            MemberInfoCollection mic = Session.GetPropertiesListForUpdateInsert(theObject, true);

            if (col != null) {
                // The version is raised before the update is built, and with optimistic locking
                // the row matches only if it still holds the old version. The field must hold an
                // int or the cast throws.
                int version = (int)col.GetValue(theObject);
                col.SetValue(theObject, version + 1);
                if (Session.LockingOption == LockingOption.Optimistic) {
                    updateList.AddRange(UpdateQueryGenerator.GenerateUpdate(Session.Dictionary, BatchWideData, theObject, mic, null, BaseObjectQueryGenerator.GetLockingCriteria(version, col)));
                    return;
                }
            }
            updateList.AddRange(UpdateQueryGenerator.GenerateUpdate(Session.Dictionary, BatchWideData, theObject, mic));
        }

        private ArrayList ProcessCollectedObjects() {
            Hashtable uniqueTypes = new Hashtable();
            ArrayList classInfos = new ArrayList();

            object obj;
            XPClassInfo ci;
            foreach (object theObject in processedObjectsList) {
                obj = theObject;
                ci = Session.GetClassInfo(obj);
                if (!uniqueTypes.ContainsKey(ci)) {
                    uniqueTypes.Add(ci, null);
                    classInfos.Add(ci);
                }
            }
            // The schema is updated for every class involved before any statement is built.
            Session.UpdateSchema((XPClassInfo[])classInfos.ToArray(typeof(XPClassInfo)));

            ArrayList insertList = new ArrayList();
            ArrayList insertUpdateList = new ArrayList();
            ArrayList updateList = new ArrayList();
            foreach (object theObject in processedObjectsList) {
                obj = theObject;
                if (Session.IsNewObject(obj))
                    InternalInsertObject(insertList, insertUpdateList, obj);
                else
                    updateList.Add(obj);
            }
            // Deferred reference updates follow all inserts, so their targets exist; updates of
            // existing objects come last.
            foreach (InsertUpdate insertUpdate in insertUpdateList)
                insertList.AddRange(UpdateQueryGenerator.GenerateUpdate(Session.Dictionary, BatchWideData, insertUpdate.TheObject, insertUpdate.Updatable));
            foreach (object theObject in updateList) {
                obj = theObject;
                InternalUpdateObject(insertList, obj);
            }

            return insertList;
        }
        
        public void ProcessResults(DevExpress.Xpo.DB.ModificationResult result) {
            for (int i = 0; i < insertList.Count; i++) {
                // Index i pairs with the i-th identity returned; this relies on identity-bearing
                // inserts being run in the same order.
                Session.SetKeyValue(insertList[i], ((OperandValue)result.Identities[i]).Value);
            }
            object root;
            if (BatchWideData.InsertedObjects != null) {
                foreach (object obj in BatchWideData.InsertedObjects) {
                    root = obj;
                    Session.RegisterInsertedObject(root);
                }
            }
            if (BatchWideData.DeletedObjects != null) {
                foreach (object obj in BatchWideData.DeletedObjects) {
                    root = obj;
                    // Deleted objects leave the cache before disposal, so a lookup by key no
                    // longer finds them.
                    Session.Cache.loadedObjects.Remove(root);
                    IDisposable disposable = root as IDisposable;
                    if(disposable != null) disposable.Dispose();
                }
            }
        }
        class InsertUpdate {
            public readonly object TheObject;
            public readonly MemberInfoCollection Updatable;
            public InsertUpdate(object theObject, MemberInfoCollection updatable) {
                TheObject = theObject;
                Updatable = updatable;
            }
        }
    }
}
