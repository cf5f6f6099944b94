using System;
using System.Data;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo {
    /// <summary>
    /// Provides the session provider resolved for a request.
    /// </summary>
    public class ResolveSessionEventArgs : EventArgs {
        ISessionProvider provider;
        /// <summary>
        /// Left null until a handler assigns a provider.
        /// </summary>
        public ISessionProvider Session {
            get { return provider; }
            set { provider = value; }
        }
    }

    /// <summary>
    /// Provides a persistent object being manipulated.
    /// </summary>
    public class ObjectManipulationEventArgs : EventArgs {
        object theObject;
        /// <summary>
        /// Gets the persistent object being manipulated.
        /// </summary>
        /// <value>A persistent object.</value>
        public object Object {
            get { return theObject; }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DevExpress.Xpo.ObjectManipulationEventArgs"/> class.
        /// </summary>
        /// <param name="theObject">The persistent object being manipulated.</param>
        public ObjectManipulationEventArgs(object theObject) {
            this.theObject = theObject;
        }
    }

    /// <summary>
    /// Supports schema-related operations.
    /// </summary>
    public class SchemaInitEventArgs : EventArgs {
        /// <summary>
        /// Both values come from the constructor and cannot be replaced later.
        /// </summary>
        XPClassInfo table;
        IDbCommand command;
        /// <summary>
        /// Get an information on a database table.
        /// </summary>
        /// <value>A database table's definition metadata.</value>
        public XPClassInfo Table { get { return table; } }
        /// <summary>
        /// Retrieves a database command, <see cref="T:System.Data.IDbCommand">IDbCommand</see>, for which a related text SQL string can be read and edited.
        /// </summary>
        /// <value><see cref="T:System.Data.IDbCommand">IDbCommand</see> to be edited.</value>
        public IDbCommand Command { get { return command; } }
        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaInitEventArgs"/> class.
        /// </summary>
        /// <param name="table">Table to be created in the database.</param>
        /// <param name="command">The command used for the creation of a database table.</param>
        public SchemaInitEventArgs(XPClassInfo table, IDbCommand command) {
            this.table = table;
            this.command = command;
        }
    }

    /// <summary>
    /// Provides the session being manipulated.
    /// </summary>
    public class SessionManipulationEventArgs : EventArgs {
        /// <summary>
        /// Holds the session that was passed in; it may be null if the caller passed null.
        /// </summary>
        Session session;
        /// <summary>
        /// Gets the session being manipulated.
        /// </summary>
        public Session Session {
            get { return session; }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SessionManipulationEventArgs"/> class.
        /// </summary>
        /// <param name="session">The session being manipulated.</param>
        public SessionManipulationEventArgs(Session session) {
            this.session = session;
        }
    }
}
