/*
 * Base wrapper for operation elements such as add, modify or query, with accessors for their
 * common attributes and association child. A static table maps each OpType ordinal to its tag
 * name, and the reverse dictionary is built from it in the static constructor. The construct
 * methods create or take an element, work out its OpType from the tag, and return the matching
 * subclass or a plain XdsOperation. The type is fixed at construction and does not follow later
 * edits to the element.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace DXMLBase.Xds
{
    public class XdsOperation : XdsElement
    {

        //#####################################################
        // Basic operations attributes
        //#####################################################

        // return the "class-name" attribute
        public String ClassName
        {
            get
            {
                return getAttr(XdsDtd.ATTR_CLASS_NAME, "");
            }

            set
            {
                setAttr(XdsDtd.ATTR_CLASS_NAME, value, "");
            }
        }

        public String DestDN
        {
            get
            {
                return getAttr(XdsDtd.ATTR_DEST_DN, "");
            }

            set
            {
                setAttr(XdsDtd.ATTR_DEST_DN, value, "");
            }
        }

        public String EventID
        {
            get
            {
                return getAttr(XdsDtd.ATTR_EVENT_ID, "");
            }

            set
            {
                setAttr(XdsDtd.ATTR_EVENT_ID, value, "");
            }
        }

        public String QualifiedSrcDN
        {
            get
            {
                return getAttr(XdsDtd.ATTR_QUALIFIED_SRC_DN, "");
            }

            set
            {
                setAttr(XdsDtd.ATTR_QUALIFIED_SRC_DN, value, "");
            }
        }

        public String SrcDN
        {
            get
            {
                return getAttr(XdsDtd.ATTR_SRC_DN, "");
            }

            set
            {
                setAttr(XdsDtd.ATTR_SRC_DN, value, "");
            }
        }

        public String SrcEntryID
        {
            get
            {
                return getAttr(XdsDtd.ATTR_SRC_ENTRY_ID, "");
            }

            set
            {
                setAttr(XdsDtd.ATTR_SRC_ENTRY_ID, value, "");
            }
        }

        // return the connecting association for this operation
        public virtual String Association
        {
            get
            {
                return XdsUtil.getAssociation(XmlElement);
            }

            // set the association for this operation
            set
            {
                // Only the first association child is updated; a missing one is created.
                XmlElement associationElement = XdsUtil.getFirstChildElementByTagName(XmlElement, XdsUtil.NULL_NAMESPACE, XdsDtd.TAG_ASSOCIATION);
                if (associationElement == null)
                {
                    associationElement = XmlElement.OwnerDocument.CreateElement(XdsDtd.TAG_ASSOCIATION);
                    // need to make this first of --all-- of operation element children!!!!
                    // (or better yet, not in prefix attributes, etc...)
			        XmlElement.InsertBefore(associationElement, XmlElement.FirstChild);
                }
                // An existing association keeps its position and only has its text replaced.
                associationElement.InnerText = value;
            }
        }

        //
        // Static methods
        //

        public enum OpType
        {
            /// <summary>
            /// These ordinals index opTypeToName directly, so reordering or inserting members
            /// breaks the name mapping. Custom has no table entry.
            /// </summary>
            Add = 0,
            Modify = 1,
            Delete = 2,
            Rename = 3,
            Move = 4,
            Query = 5,
            QueryEx = 6,
            QuerySchema = 7,
            AddAssociation = 8,
            ModifyAssociation = 9,
            RemoveAssociation = 10,
            InitParams = 11,
            Status = 12,
            CheckPassword = 13,
            ModifyPassword = 14,
            CheckObjectPassword = 15,
            Sync = 16,
            GetNamedPassword = 17,
            GeneratedPassword = 18,
            Password = 19,
            QueryToken = 20,
            Instance = 21,
            Custom = 22,
        }

        // Maps each OpType ordinal to its element tag name.
        private static String[] opTypeToName = { XdsDtd.TAG_ADD, XdsDtd.TAG_MODIFY, XdsDtd.TAG_DELETE, XdsDtd.TAG_RENAME, XdsDtd.TAG_MOVE, XdsDtd.TAG_QUERY,
                                                 XdsDtd.TAG_QUERY_EX, XdsDtd.TAG_QUERY_SCHEMA, XdsDtd.TAG_ADD_ASSOCIATION, XdsDtd.TAG_MODIFY_ASSOCIATION, 
                                                 XdsDtd.TAG_REMOVE_ASSOCIATION, XdsDtd.TAG_INIT_PARAMS, XdsDtd.TAG_STATUS, XdsDtd.TAG_CHECK_PASSWORD, 
                                                 XdsDtd.TAG_MODIFY_PASSWORD, XdsDtd.TAG_CHECK_OBJECT_PASSWORD, XdsDtd.TAG_SYNC, XdsDtd.TAG_GET_NAMED_PASSWORD,
                                                 XdsDtd.TAG_GENERATED_PASSWORD, XdsDtd.TAG_PASSWORD, XdsDtd.TAG_QUERY_TOKEN, XdsDtd.TAG_INSTANCE };

        /// <summary>
        /// Reverse lookup from tag name to OpType. It is filled once, and Add would throw if two
        /// table entries ever shared a name.
        /// </summary>
        private static Dictionary<String, OpType> nameToOpType = new Dictionary<String, OpType>();
        static XdsOperation()
        {
            // Index i doubles as the enum value; for example, index 4 is "move", mapped to
            // OpType.Move.
            for (int i = 0; i < opTypeToName.Length; i++)
                nameToOpType.Add(opTypeToName[i], (OpType) i); // i is ordinal value of the (int)OpType
        }

        /// <summary>
        /// Set only by the constructor, so a wrapper's type never changes afterwards.
        /// </summary>
        private OpType type;
        
        /// <summary>
        /// Types without a wrapper of their own, such as Sync or Status, are returned as a plain
        /// XdsOperation of that type.
        /// </summary>
        public static XdsOperation construct(XmlElement opElement)
        {
            // For example, a no-namespace "modify" element gives Modify and an XdsModify, while
            // "sync" gives Sync and falls through to the plain XdsOperation below.
            OpType opType = getType(opElement);
            switch (opType)
            {
                case OpType.Instance: return new XdsInstance(opElement);
                case OpType.Query: return new XdsQuery(opElement);
                case OpType.QueryEx : return new XdsQueryEx(opElement);
                case OpType.QuerySchema : return new XdsQuerySchema(opElement);
                case OpType.Add : return new XdsAdd(opElement);
                case OpType.Modify : return new XdsModify(opElement);
                case OpType.Move: return new XdsMove(opElement);
                case OpType.Delete : return new XdsDelete(opElement);
                case OpType.Rename: return new XdsRename(opElement);
                case OpType.AddAssociation : return new XdsAddAssociation(opElement);
                case OpType.RemoveAssociation : return new XdsRemoveAssociation(opElement);
                case OpType.ModifyPassword : return new XdsModifyPasswd(opElement);
                case OpType.CheckObjectPassword : return new XdsCheckObjectPassword(opElement);
                case OpType.Custom: return new XdsCustomOperation(opElement);
            }
            // Types without a case above, such as Status, Sync or InitParams, get a plain
            // XdsOperation.
            return new XdsOperation(opElement, opType);
        }
        
        public static XdsOperation construct(XmlElement parent, String namespaceURI, String tagName)
        {
            // The element is appended before its type is worked out, so a non-empty namespaceURI
            // or an unknown tag still adds the element and then yields Custom.
            XmlElement opElement = parent.OwnerDocument.CreateElement(tagName, namespaceURI);
			parent.AppendChild(opElement);
            return construct(opElement);
        }

        public static XdsOperation construct(XmlElement parent, OpType type)
        {
            // Custom has no entry in opTypeToName, so indexing with it would go past the table's
            // 22 entries.
            if (type == OpType.Custom)
                throw new ArgumentException("'Custom' not allowed for this constructor.");
            // Known types are always created in no namespace, so getType maps them back to the
            // same OpType.
            return construct(parent, XdsUtil.NULL_NAMESPACE, opTypeToName[(int)type]);
        }

        public static XdsOperation construct(XdsOpParent parent, String namespaceURI, String tagName)
        {
            return construct(parent.XmlElement, namespaceURI, tagName);
        }

        public static XdsOperation construct(XdsOpParent parent, OpType type)
        {
            return construct(parent.XmlElement, type);
        }

        //#####################################################
        // Constructor and base methods
        //#####################################################

        protected XdsOperation(XmlElement opElement, OpType type) : base(opElement)
        {
            this.type = type;
        }

        public OpType Type
        {
            get { return type; }
        }

        /// <summary>
        /// Only elements with no namespace and a known local name map to a real type; everything
        /// else is Custom.
        /// </summary>
        public static OpType getType(XmlElement opElement)
        {
            try
            {
                // An unknown local name makes the dictionary throw, and the catch below turns that
                // into Custom.
                if (opElement.NamespaceURI.Length == 0)
                    return nameToOpType[opElement.LocalName];
            }
            catch (Exception) {}
            // Namespaced elements skip the lookup and land here; for example, "add" in any
            // namespace counts as Custom.
            return OpType.Custom;
        }
    }
}
