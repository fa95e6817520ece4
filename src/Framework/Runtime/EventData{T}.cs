/*
 * Pooled event that carries an id and one typed value; Init fills and returns it for chaining, and
 * Clear resets both so reused instances start empty.
 */
namespace Framework.Runtime
{
    public class EventData<T> : GameEventArgs
    {
        private int EventId;

        public override int Id => EventId;
        public T Data { get; private set; }
        
        
        public EventData<T> Init(int eventId, T data)
        {
            EventId = eventId;
            Data = data;
            return this;
        }

        public override void Clear()
        {
            EventId = 0;
            Data = default(T);
        }
    }
}
