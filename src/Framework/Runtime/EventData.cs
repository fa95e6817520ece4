/*
 * Pooled event that carries only an integer id; Init returns the instance so acquire, init and
 * fire can chain, and Clear zeroes the id.
 */
namespace Framework.Runtime
{
    public class EventData : GameEventArgs
    {
        private int eventId;
        
        public override int Id => eventId;

        public EventData Init(int eventId)
        {
            this.eventId = eventId;
            return this;
        }

        public override void Clear()
        {
            eventId = 0;
        }
    }
}
