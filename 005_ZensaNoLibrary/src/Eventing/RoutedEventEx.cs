/*
 * Describes a routed event by its name, routing strategy, handler type and owner type, all given
 * at construction.
 */
using System;
using ZensaNoLibrary;

namespace ZensaNoLibrary.Eventing
{
    public class RoutedEventEx
    {
        /// <summary>
        /// Returns the same instance, so code reading a RoutedEvent property gets this descriptor
        /// itself.
        /// </summary>
        public RoutedEventEx RoutedEvent { get { return this; } }


        private Type _HandlerType;
        /// <summary>
        /// Setters are protected, so only this class or a subclass can change the descriptor after
        /// construction.
        /// </summary>
        public Type HandlerType { get { return _HandlerType; } protected set { _HandlerType = value; } }

        private String _Name;
        public String Name { get { return _Name; } protected set { _Name = value; } }


        private Type _OwnerType;
        public Type OwnerType { get { return _OwnerType; } protected set { _OwnerType = value; } }

        private RoutingStrategy _RoutingStrategy = RoutingStrategy.Bubble;
        public RoutingStrategy RoutingStrategy { get { return _RoutingStrategy; } protected set { _RoutingStrategy = value; } }




        public RoutedEventEx(String name, RoutingStrategy routingStrategy, Type handlerType, Type ownerType)
        {
            Name = name;
            RoutingStrategy = routingStrategy;
            HandlerType = handlerType;
            OwnerType = ownerType;
        }

        public RoutedEventEx AddOwner(Type ownerType)
        {
            return null;
        }
        /// <summary>
        /// Returns the name, so the descriptor prints as its event name.
        /// </summary>
        public override String ToString()
        {
            return Name;
        }
    }
}
