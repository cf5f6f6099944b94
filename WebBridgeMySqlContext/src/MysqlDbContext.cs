/*
 * Maps the remote event and event-listen entities to the RemoteEvent and RemoteEventListen tables
 * through fluent class maps, and a database context built from a provider name and connection
 * string registers both maps.
 */
using Orm;
using WebBridgeEndpoint;
using ELinq.Mapping;
using ELinq.Mapping.Fluent;
namespace WebBridgeMySqlContext
{
    public class RemoteEventListenMapping : ClassMap<RemoteEventListenEntity>
    {
        public RemoteEventListenMapping()
        {
            this.TableName("RemoteEventListen");
            this.Id(e => e.EventListenKey);
        }
    }
    public class RemoteEventMapping: ClassMap<RemoteEventEntity>
    {
        public RemoteEventMapping()
        {
            this.TableName("RemoteEvent");
            this.Id(e=> e.EventEntityKey);
        }
    }
	public class WebBridgeContext:Orm.BaseDbContext
	{
		public WebBridgeContext(string Provider,string ConnectString):base(Provider,ConnectString)
		{
		}
        public override void RegisterMapping(ELinq.DbConfiguration DbConfiguration)
        {
            // Only these two maps are registered, so any further entity map needs its own AddClass
            // call here.
            DbConfiguration.AddClass(new RemoteEventMapping());
            DbConfiguration.AddClass(new RemoteEventListenMapping());
        }
	}
}
