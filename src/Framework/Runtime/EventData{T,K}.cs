/*
 * Pooled event that carries an id and two typed values, filled by the two-value Fire and FireNow
 * overloads; Init returns the instance, and Clear sets both values back to default.
 */
namespace Framework.Runtime
{
    public class EventData<T,K> : GameEventArgs
    {
        private int EventId;

        public override int Id => EventId;
        public T DataT { get; private set; }
        public K DataK { get; private set; }


        public EventData<T, K> Init(int eventId, T t,K k)
        {
            EventId = eventId;
            DataT = t;
            DataK = k;
            return this;
        }

        public override void Clear()
        {
            EventId = 0;
            DataT = default(T);
            DataK = default(K);
        }
    }
}
