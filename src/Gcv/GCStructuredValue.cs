using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using DXMLBase.Xds;
using DXMLBase.Xml;

namespace DXMLBase.Gcv
{
	/// <summary> The GCStructuredValue type represents a custom struct-like structure.
	/// 
	/// </summary>
	public class GCStructuredValue:GCValue
	{
		/// <summary>
		/// The flat text lists each instance's descendant values, joined by valueSeparator within
		/// an instance and by instanceSeparator between instances; for example, two instances (a,b)
		/// and (c,d) with the defaults give "a;b\nc;d".
		/// </summary>
		override public String Value
		{
			get
			{
				StringBuilder buf = new StringBuilder();
				bool first = true;
                foreach (Instance instance in Instances)
                {
					if (!first)
					{
						buf.Append(instanceSeparator);
					}
					first = false;
					
					bool firstInst = true;
					foreach (GCValue child in instance.Descendants)
					{
						if (!firstInst)
						{
							buf.Append(valueSeparator);
						}
						firstInst = false;
						buf.Append(child.Value);
					}
				} /* for */
				return buf.ToString();
			}
			
			set
			{
				// parseValue always throws, so this setter never changes the value.
				parseValue(value);
				modified = true;
			}
			
		}
		/// <summary> Sets the GCStructuredValue instance's value separator to sep, or to
		/// DEFAULT_VALUE_SEPARATOR if sep is null.
		/// 
		/// </summary>
		/// <param name="sep">a non-empty value separator, with DEFAULT_VALUE_SEPARATOR as the default.
		/// 
		/// </param>
		virtual public String ValueSeparator
		{
			get
			{
				return valueSeparator;
			}
			
			set
			{
				// Null means reset to the default; an empty string is stored as given.
				if (value == null)
				{
					modified = (modified || !valueSeparator.Equals(DEFAULT_VALUE_SEPARATOR));
					valueSeparator = DEFAULT_VALUE_SEPARATOR;
				}
				else
				{
					modified = (modified || !valueSeparator.Equals(value));
					valueSeparator = value;
				}
			}
			
		}
		/// <summary> Sets the GCStructuredValue instance's instance separator to sep, or to
		/// DEFAULT_INSTANCE_SEPARATOR if sep is null.
		/// 
		/// </summary>
		/// <param name="sep">a non-empty instance separator, with DEFAULT_INSTANCE_SEPARATOR as the default.
		/// 
		/// </param>
		virtual public String InstanceSeparator
		{
			get
			{
				return instanceSeparator;
			}
			
			set
			{
				if (value == null)
				{
					modified = (modified || !instanceSeparator.Equals(DEFAULT_INSTANCE_SEPARATOR));
					instanceSeparator = DEFAULT_INSTANCE_SEPARATOR;
				}
				else
				{
					modified = (modified || !instanceSeparator.Equals(value));
					instanceSeparator = value;
				}
			}
			
		}
		/// <summary>The default value separator, similar to CSV. </summary>
		public const String DEFAULT_VALUE_SEPARATOR = ";";
		
		/// <summary>The default instance separator, similar to CVS. </summary>
		public const String DEFAULT_INSTANCE_SEPARATOR = "\n";
		
		/// <summary>The owner is the array's GCV parent. </summary>
		protected internal IGCOwner owner;
		
		/// <summary>The template defines the structure's components.  Each instance structure
		/// is created according to the layout of this GCList. 
		/// </summary>
		protected internal Template template;
		
		private String valueSeparator = DEFAULT_VALUE_SEPARATOR;
		
		private String instanceSeparator = DEFAULT_INSTANCE_SEPARATOR;
		
		/// <summary>Holds the array's instances. </summary>
		protected internal List<Instance> instances = new List<Instance>();
		
		internal GCStructuredValue(String name, IGCOwner owner):base(name, GCValue.ValueType.TYPE_STRUCTURED)
		{
			this.owner = owner;
			this.template = new Template(this);
		}
		
		internal GCStructuredValue(String name, XmlElement definition, IGCOwner owner):base(name, GCValue.ValueType.TYPE_STRUCTURED)
		{
			this.owner = owner;

            String sepAttr = definition.GetAttribute("value-separator", XmlUtil.NULL_NAMESPACE);
            // An empty attribute means the default is kept; addTypeXml leaves out defaults, so
            // they read back unchanged.
            if (sepAttr.Length > 0)
            {
                this.valueSeparator = sepAttr;
            }

            sepAttr = definition.GetAttribute("instance-separator", XmlUtil.NULL_NAMESPACE);
            if (sepAttr.Length > 0)
            {
                this.instanceSeparator = sepAttr;
            }

			
			// Handle template child
			XmlElement templateElement = XdsUtil.getFirstChildElementByTagName(definition, XmlUtil.NULL_NAMESPACE, "template");
			// A template element is required, because every instance is checked against it.
			if (templateElement == null)
			{
				throw new GCVException(GCVException.XML_BAD_STRUCTURE_TEMPLATE);
			}
			this.template = Template.construct(templateElement, this);
			
			// Handle value child, consisting of zero-or-more instance elements.
			XmlElement valueElement = XdsUtil.getFirstChildElementByTagName(definition, XmlUtil.NULL_NAMESPACE, "value");
			int instCount = 0;
			if (valueElement != null)
			{
				IEnumerable<XmlElement> instElements = XdsUtil.getChildElementsByTagName(valueElement, XmlUtil.NULL_NAMESPACE, "instance");
                foreach (XmlElement instElement in instElements)
				{
                    // Counting stops at max-count; the min-count check below runs whether or not
                    // a value element is present.
                    if (++instCount > template.MaxCount)
					{
						throw new GCVException(GCVException.IAE_INSTANCE_COUNT);
					}
                    instances.Add(Instance.construct(instElement, template));
				}
			}
				
			if (instCount < template.MinCount)
			{
				throw new GCVException(GCVException.IAE_INSTANCE_COUNT);
			}
			resetModified();
		}
		
		/// <summary> GCStructuredValue-specific clone implementation.
		/// 
		/// </summary>
		// @Override (from GCValue)
		public override GCValue cloneValue(String name)
		{
			try 
			{
				GCStructuredValue val = new GCStructuredValue(name, owner);
				cloneCommon(val);
                // The template is cloned for the new container so template edits on the clone
                // reach only the clone's instances.
                val.template = template.cloneTemplate(val);
                val.valueSeparator = valueSeparator;
                val.instanceSeparator = instanceSeparator;
                foreach(Instance instance in Instances)
                {
					val.appendInstance(instance.cloneInstance(val.getTemplate()));
				}
				return val;
			}
			catch (GCVArgumentException e) 
			{
				throw new IllegalCloneStateException(e);
			}
		}

		protected internal virtual void  appendInstance(Instance newInstance)
		{
			instances.Add(newInstance);
		}

        // @Override (from GCValue)
        public override IGCOwner getOwner()
        {
            return owner;
        }
		
		/// <summary> Returns the structure's template, which is a GCList that defines the layout of
		/// instances.  Any number of instances may have the same layout.
		/// 
		/// </summary>
		/// <returns> the template
		/// </returns>
		public virtual Template getTemplate()
		{
			return template;
		}
		
		/// <summary> Returns an Enumeration of the structure's instances.</summary>
		public virtual IEnumerable<Instance> Instances
		{
            get
            {
                foreach (Instance instance in instances)
                {
                    yield return instance;
                }
			}
		}

	    /// <summary> Adds an instance to the structure.</summary>
		/// <exception cref="GCVStateException">throw if maximum number of permitted instances has been reached.
		/// 
		/// </exception>
		public virtual Instance addInstance()
		{
			// Count + 1 is compared so the add itself cannot go over MaxCount.
			if (instances.Count + 1 > template.MaxCount)
			{
				throw new GCVStateException(GCVException.IAE_INSTANCE_COUNT);
			}
			
			Instance instance = _createInstance();
			instances.Add(instance);
			return instance;
		}
		
		public virtual IEnumerable<GCValue> Descendants
		{
            get 
            {
			    foreach (Instance instance in Instances)
                {
                    foreach (GCValue descendant in instance.Descendants)
                    {
                        yield return descendant;
                    }
                } 
		    }
        }

        public virtual IEnumerable<GCValue> Children
		{
            get 
            {
			    foreach (Instance instance in Instances)
                {
                    foreach (GCValue child in instance.Children)
                    {
                        yield return child;
                    }
                } 
		    }
        }

		public override bool hasBeenModified()
		{
			// Edits inside the template or any instance count as a change to the whole structured
			// value.
			if (base.hasBeenModified() || template.hasBeenModified())
			{
				return true;
			}
			
			foreach (Instance instance in Instances)
			{
				if (instance.hasBeenModified())
				{
					return true;
				}
			}
			
			return false;
		}

		// @Override (from GCValue)
		public override void resetModified()
		{
			base.resetModified();
			template.resetModified();
			foreach (Instance instance in instances)
			{
				instance.resetModified();
			}
		}

		// @Override (from GCValue)
		public override void  parseValue(String value)
		{
			/* Structured values do not have a single value per se. */
			throw new GCValueParseException(GCValueParseException.INVALID_TEXT_MESSAGE, this);
		}
		
		// @Override (from GCValue)
		internal override void  addTypeXml(XmlElement definition)
		{
			XmlDocument doc = definition.OwnerDocument;
			
			/* Add type indications. */
			if (!valueSeparator.Equals(DEFAULT_VALUE_SEPARATOR))
			{
                definition.SetAttribute("value-separator", null, valueSeparator);
			}
			
			if (!instanceSeparator.Equals(DEFAULT_INSTANCE_SEPARATOR))
			{
                definition.SetAttribute("instance-separator", null, instanceSeparator);
			}
			
			// Add template element
			template.toXml(definition);
			
			
			// Add instance element(s).
			XmlElement valueElement = doc.CreateElement("value", null);
			definition.AppendChild(valueElement);
			
			for (System.Collections.IEnumerator it = instances.GetEnumerator(); it.MoveNext(); )
			{
				Instance inst = (Instance) it.Current;
				inst.toXml(valueElement);
			}
		}
		
		/// <summary> Inserts a clone of the new value into each instance that is owned by
		/// the GCStructuredValue, taking the insertionPoint GCV into account.
		/// </summary>
		/// <param name="newValue">the new GCValue to clone and add. 
		/// 
		/// </param>
		/// <param name="insertionPoint">the GCV in each instance that newValue is inserted after, or null
		/// to insert at the end of each instance.
		/// </param>
		internal virtual void  _insertValueIntoInstances(GCValue newValue, GCValue insertionPoint)
		{
            foreach (Instance instance in Instances)
			{
				GCValue instPoint = null;
				if (insertionPoint != null)
				{
					// Each instance is edited in its own copy, so the template's insertion point
					// is mapped to the matching value in each instance first.
					instPoint = instance.findMatchingValue(insertionPoint);
					if (instPoint == null)
					{
						throw new GCVArgumentException(GCVException.IAE_NO_SUCH_VALUE);
					}
				}
				// Each instance gets its own clone so no value is shared between instances.
				instance.insertValue(newValue.cloneValue(newValue.Name), instPoint);
			}
		}
		
		/// <summary> Replaces the specified oldValue in each instance owned by the
		/// GCStructuredValue with a clone of the newValue.
		/// </summary>
		/// <param name="newValue">the new GCValue to clone and add. 
		/// 
		/// </param>
		/// <param name="oldValue">the GCValue in each instance that is located to be replaced.
		/// </param>
		internal virtual void  _replaceValueInInstances(GCValue newValue, GCValue oldValue)
		{
            foreach (Instance instance in Instances)
            {
				GCValue instOld = instance.findMatchingValue(oldValue);
				if (instOld == null)
				{
					throw new GCVArgumentException(GCVException.IAE_NO_SUCH_VALUE);
				}
				instance.replaceValue(newValue.cloneValue(newValue.Name), instOld);
			}
		}
		
		/// <summary> Removes the specified GCV (and its children) from each instance by GCV name.</summary>
		internal virtual void  _removeValueFromInstances(String name)
		{
            foreach (Instance instance in Instances)
            {
                instance.removeValue(name);
			}
		}
		
		/// <summary> Removes the specified GCV (and its children) from each instance.</summary>
		internal virtual void  _removeValueFromInstances(GCValue value)
		{
            // Instances without a match are skipped, unlike insert and replace, which throw.
            foreach (Instance instance in Instances)
            {
                GCValue instValue = instance.findMatchingValue(value);
				if (instValue != null)
				{
                    instance.removeValue(instValue);
				}
			}
		}
		
		/// <summary> Adds or removes delta instances; which form doing the operation 
		/// depends on whether the delta is a positive or negative number.
		/// </summary>
		/// <param name="delta">the number of instances to remove (if delta is negative) or to add (if positive).
		/// </param>
		internal virtual void  _adjustInstanceCount(int delta)
		{
			// A negative delta drops instances from the end, a positive one appends new ones built
			// from the template.
			if (delta < 0)
			{
				while (delta++ < 0)
				{
                    instances.RemoveAt(instances.Count - 1);
                }
			}
			else if (delta > 0)
			{
				while (delta-- > 0)
				{
                    instances.Add(_createInstance());
				}
			}
		}
		
		/// <summary> Creates a clone instance of the structured value's template. </summary>
		internal virtual Instance _createInstance()
		{
			/*
			* Each instance is constructed using clone template; only structure, not original GCVs.
			*/
			Instance inst = new Instance(template);
			// Instances are filled with clones of the template children, so they share structure
			// but hold their own values.
			foreach (GCValue child in template.Children)
			{
				try
				{
					inst.appendValue(child.cloneValue(child.Name));
				}
				catch (GCVArgumentException ex)
				{
					throw new System.Exception("Internal error", ex);
				}
			}
			return inst;
		}
		
		/// <summary> The Template defines the GCV structure of instances owned by a GCStructuredValue.
		/// In the basic case the GCStructuredValue has a single instance and the template is set
		/// to allow only one instance. If the minimum and maximum instance count are different, then 
		/// the instances created and added to the GCStructuredValue will each be identical to the 
		/// template.
		/// </summary>
		public class Template:GCList
		{
			/// <summary> Get and set the minimum number of instance objects within the GCStructuredValue.
			/// The minimum instance count must be less than or equal to the maximum instance count. 
			/// If a value is specified that is greater than the current maximum, then the value
			/// of setMaxCount(count) is called to make an equivalent adjustment.
			/// 
			/// </summary>
			/// <param name="count">the minimum number of instances the GCStructuredValue must
			/// contain before it can be completed.
			/// </param>
            public virtual int MinCount
			{
				get
				{
					return minCount;
				}

				set
				{
                    // Raising MinCount above the current number of instances adds instances until
                    // there are enough; MaxCount is then raised if it falls below.
                    int delta = value - minCount;
                    modified = (modified || (delta != 0));
                    minCount = value;

                    int adjust = value - container.instances.Count;
					// The null check stops this running while the template is still being built,
					// before container.template is assigned.
					if (adjust > 0 && container.template != null)
					{
						container._adjustInstanceCount(adjust);
					}

					if (maxCount < value)
					{
						MaxCount = value;
					}
				}

			}

			/// <summary>Get and set the maximum number of instance objects within the GCStructuredValue.  
			/// If a count is specified that is greater than the current maxiumum, then the value
			/// of setMaxCount(count) will be called.
			/// 
			/// </summary>
			/// <param name="count">the maximum number of instances the GCStructuredValue can contain.
			/// </param>
            public virtual int MaxCount
			{
				get
				{
					return maxCount;
				}
				
				set
				{
                    int delta = value - maxCount;
                    modified = (modified || (delta != 0));
                    maxCount = value;

					// Lowering MaxCount below the current number of instances drops instances from
					// the end; MinCount is then lowered if it is above.
					int adjust = value - container.instances.Count;
                    if (adjust < 0 && container.template != null)
					{
						container._adjustInstanceCount(adjust);
					}
					
					if (minCount > value)
					{
						MinCount = value;
					}
				}
				
			}

			/// <summary>The default minimum instance count is 0. </summary>
			private const int DEFAULT_MIN_COUNT = 0;
			
			/// <summary>The default maximum instance count is large. </summary>
			private const int DEFAULT_MAX_COUNT = System.Int32.MaxValue;

			/// <summary>The GCStructuredValue container for this template. </summary>
			private readonly GCStructuredValue container;
			
			/// <summary>The minimum number of an instance the GCStructuredValue must have. </summary>
			private int minCount;
			
			/// <summary>The maximum number of an instance the GCStructuredValue can have. </summary>
			private int maxCount = DEFAULT_MAX_COUNT;
			
			internal Template(GCStructuredValue container)
			{
				this.container = container;
			}
			
			internal static Template construct(XmlElement templateElement, GCStructuredValue container)
			{
				Template template = new Template(container);
				
				try
				{
					// Take care of attributes.
					String attrValue = templateElement.GetAttribute("min-count", XmlUtil.NULL_NAMESPACE);
					// Attribute text that is not a number becomes a range-spec error.
					if (attrValue.Length > 0)
					{
                        template.MinCount = Int32.Parse(attrValue);
					}
					
					attrValue = templateElement.GetAttribute("max-count", XmlUtil.NULL_NAMESPACE);
					if (attrValue.Length > 0)
					{
                        template.MaxCount = Int32.Parse(attrValue);
					}
				}
				catch (Exception e) when (e is FormatException || e is OverflowException)
				{
					throw new GCVArgumentException(GCVException.IAE_BAD_RANGE_SPEC);
				}
				
				// Take care of any child elements
				_construct(templateElement, template);
				
				return template;
			}
			
			internal virtual Template cloneTemplate(GCStructuredValue container)
			{
				Template template = new Template(container);
                // The fields are copied directly so the count setters do not add or drop instances
                // on a container that has none yet.
                template.minCount = minCount;
                template.maxCount = maxCount;
                foreach (GCValue child in Children)
                {
                    template.appendValue(child.cloneValue(child.Name));
				}
				return template;
			}
			
			public override void appendValue(GCValue value)
			{
				insertValue(value, (GCValue) null);
			}

			public override void insertValue(GCValue newValue, String insertionPoint)
			{
				GCValue templateInsertionPoint = getChildValue(insertionPoint);
				if (templateInsertionPoint == null)
				{
					throw new GCVArgumentException(GCVException.IAE_NO_SUCH_VALUE);
				}
				insertValue(newValue, templateInsertionPoint);
			}

            public override void insertValue(GCValue newValue, GCValue insertionPoint)
            {
                // Each template edit is mapped into every existing instance first, while the
                // template still matches them, and then applied to the template list.
                container._insertValueIntoInstances(newValue, insertionPoint);
                base.insertValue(newValue, insertionPoint);
            }
            
            public override void replaceValue(GCValue newValue, GCValue oldValue)
            {
                container._replaceValueInInstances(newValue, oldValue);
                base.replaceValue(newValue, oldValue);
            }

            public override bool removeValue(String name)
            {
                if (base.removeValue(name))
                {
					container._removeValueFromInstances(name);
					return true;
                }
                return false;
            }

            public override bool removeValue(GCValue value)
            {
                if (defsList.Contains(value))
                {
                    container._removeValueFromInstances(value);
                }
                return base.removeValue(value);
            }

            internal virtual XmlElement toXml(XmlNode parent)
			{
				// Create structure element and append to parent
				XmlElement tplElement = parent.OwnerDocument.CreateElement("template", null);
				parent.AppendChild(tplElement);

				// Take care of any attributes
				if (MinCount != DEFAULT_MIN_COUNT)
				{
                    tplElement.SetAttribute("min-count", null, Convert.ToString(MinCount));
				}
				if (MaxCount != DEFAULT_MAX_COUNT)
				{
                    tplElement.SetAttribute("max-count", null, Convert.ToString(MaxCount));
				}
				
				// Handle any child elements
                foreach (GCValue child in Children)
                {
                    child.toXml(tplElement);
				}
				return tplElement;
			}
			
			public override bool checkAllowedType(GCValue.ValueType type)
			{
				return container.getOwner().checkAllowedType(type);
			}
		}
		
		/// <summary> The Instance type defines a GCList that defines an instance of a GCStructuredValue.  Any
		/// number of instances can be owned by a GCStructuredValue, each one defining exactly the same
		/// structure.  Instances are GCLists for the sake of simplicity, while the information in the 
		/// GCList is used to make a Template.
		/// 
		/// </summary>
		public class Instance:GCList
		{
			private readonly Template template;
			
			internal Instance(Template template)
			{
				this.template = template;
			}
			
			internal static Instance construct(XmlElement instanceElement, Template template)
			{
				Instance inst = new Instance(template);
				_construct(instanceElement, inst);
				
				/*
				* Compare list of children to template
				*/
				IEnumerator<GCValue> tIt = template.Descendants.GetEnumerator(), iIt = inst.Descendants.GetEnumerator();
				// Instances must match the template exactly, value for value, in type, name and
				// order.
				bool tMore, iMore;
				while ((tMore = tIt.MoveNext()) & (iMore = iIt.MoveNext()))
				{
					GCValue tVal = tIt.Current;
					GCValue iVal = iIt.Current;
					if (tVal.Type != iVal.Type || !(tVal.Name.Equals(iVal.Name)))
					{
						throw new GCVException(GCVException.ERR_INVALID_INSTANCE_VALUE, iVal);
					}
				}
				
				// More values than the template, or fewer, are reported separately.
				if (iMore)
				{
					throw new GCVException(GCVException.ERR_INVALID_INSTANCE_VALUE, iIt.Current);
				}
				if (tMore)
				{
					throw new GCVException(GCVException.XML_INST_HAS_MISSING_CHILDREN, tIt.Current);
				}
				
				return inst;
			}
			
			internal virtual Instance cloneInstance(Template template)
			{
				Instance inst = new Instance(template);
                foreach (GCValue child in Children)
                {
                    inst.appendValue(child.cloneValue(child.Name));
				}
				return inst;
			}
			
			/// <summary> Finds the GCV that matches the source GCV according to the matching
			/// algorithm that is somewhat unique in the DXML GCV hierarchy.
			/// </summary>
			internal virtual GCValue findMatchingValue(GCValue sourceValue)
			{
				/*
				* Combination procedure: if is not empty and has name, then try to
				* match by GCValue name.  Otherwise we have to
				* look at ordinal position within both GCLists.
				*/
				if (sourceValue.Name.Length > 0)
				{
					return getChildValue(sourceValue.Name);
				}
				else
				{
					IEnumerator<GCValue> sIt = sourceValue.getOwner().Children.GetEnumerator();
					IEnumerator<GCValue> instIt = Children.GetEnumerator();

					while (sIt.MoveNext() && instIt.MoveNext()) 
					{
						if (sIt.Current == sourceValue)
						{
							return instIt.Current;
						}
					}
					
					// not found by position.
					return null;
				}
			}

            public virtual XmlElement toXml(XmlNode parent)
            {
                XmlElement instElement = parent.OwnerDocument.CreateElement("instance", null);
                parent.AppendChild(instElement);
                foreach (GCValue child in Children)
                {
                    child.toXml(instElement);
                }
                return instElement;
            }

			public override bool checkAllowedType(GCValue.ValueType type)
			{
				return template.checkAllowedType(type);
			}
		}
	}
}
