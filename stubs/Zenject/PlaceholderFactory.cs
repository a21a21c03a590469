// Replaces Zenject: a factory bound with BindFactory that builds a new injected object on each Create.
using System;

namespace Zenject
{
    internal interface IFactory
    {
        Func<object> Creator { set; }
    }

    public abstract class PlaceholderFactory<TValue> : IFactory
    {
        Func<object> creator;

        Func<object> IFactory.Creator { set => creator = value; }

        public TValue Create() => (TValue)creator();
    }
}
