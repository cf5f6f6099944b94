/*
 * Holds one citation record: a key-article flag plus type, citation text and full-text URL
 * strings, set either through the four-argument constructor or through the properties afterwards.
 */
using System;

namespace JALBEREX.BPOffline.ParaComponents.Client.CommonStructure
{
    public class Poccitation
    {
        public bool KeyArticle
        {
            get { return keyArticle; }
            set { keyArticle = value; }
        }
        public string Type
        {
            get { return type; }
            set { type = value; }
        }
        public string Citation
        {
            get { return citation; }
            set { citation = value; }
        }
        public string Url
        {
            get { return fulltextUrl; }
            set { fulltextUrl = value; }
        }
        /// <summary>
        /// All string fields start as empty strings, so an object from the parameterless
        /// constructor reads back empty text rather than null.
        /// </summary>
        private bool keyArticle = false;
        private string type = string.Empty;
        private string citation = string.Empty;
        private string fulltextUrl = string.Empty;
        public Poccitation()
        {

        }
        /// <summary>
        /// Arguments are stored as given, so a null passed here replaces the empty-string default.
        /// </summary>
        public Poccitation(bool keyArticle, string type, string citation, string fulltextUrl)
        {
            this.keyArticle = keyArticle;
            this.type = type;
            this.citation = citation;
            this.fulltextUrl = fulltextUrl;
        }
    }
}
