namespace AE.RalreLia.IdCard.DataModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Xml.Linq;

    using AE.RalreLia.IdCard.Internal;

    /// <summary>
    /// Card family book data.
    /// </summary>
    public class CardFamilyBookData : ToolkitResponse
    {
        /// <summary>
        /// Head of family.
        /// </summary>
        private readonly HeadOfFamily _headOfFamily;

        /// <summary>
        /// Wives list.
        /// </summary>
        private readonly List<Wife> _wives;

        /// <summary>
        /// Children.
        /// </summary>
        private readonly List<Child> _children;

        /// <summary>
        /// Initializes a new instance of the <see cref="CardFamilyBookData"/> class.
        /// </summary>
        /// <param name="xmlString">
        /// The xml string to generate an instance from.
        /// </param>
        public CardFamilyBookData(string xmlString) : base(xmlString)
        {
            // Parsed into locals and assigned to the fields once the loop ends; the lists always
            // exist afterwards and are empty when the card has no wife or child entries.
            HeadOfFamily headOfFamily = null;
            var wives = new List<Wife>();
            var children = new List<Child>();
            XElement familyData = XmlUtil.GetFirstChildElement(BodyElement, "FamilyBook");
            Assert.ElementTagNameEquals(familyData, "FamilyBook");
            foreach (XElement element in XmlUtil.GetChildElements(familyData))
            {
                switch (element.Name.LocalName)
                {
                    case "HeadOfFamily":
                        // A second HeadOfFamily element would replace the first.
                        headOfFamily = new HeadOfFamily(element);
                        break;
                    case "WifeData":
                        // Every child of WifeData becomes one Wife, in document order; several
                        // WifeData sections add to the same list.
                        foreach (XElement wife in XmlUtil.GetChildElements(element))
                        {
                            wives.Add(new Wife(wife));
                        }

                        break;
                    case "ChildData":
                        // Each element here goes to the Child constructor, which requires the tag
                        // name "Child", so elements under ChildData are not skipped the way
                        // unknown siblings above are.
                        foreach (XElement child in XmlUtil.GetChildElements(element))
                        {
                            children.Add(new Child(child));
                        }

                        break;
                }
            }

            _headOfFamily = headOfFamily;
            _wives = wives;
            _children = children;
        }

        /// <summary>
        /// Gets the head of family.
        /// </summary>
        public HeadOfFamily HeadOfFamily
        {
            get { return _headOfFamily; }
        }

        /// <summary>
        /// Gets the wives.
        /// </summary>
        public ReadOnlyCollection<Wife> Wives
        {
            get
            {
                if (_wives == null)
                {
                    return null;
                }

                return _wives.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        public ReadOnlyCollection<Child> Children
        {
            get
            {
                if (_children == null)
                {
                    return null;
                }

                return _children.AsReadOnly();
            }
        }
    }
}
