/*
 * Supplies a small routed-event system for UIElements. RegisterRoutedEvent makes a RoutedEventEx.
 * AddHandlerEx and RemoveHandlerEx keep handlers per element and per event. RaiseEventEx walks
 * from an element up through its logical parents and calls each level's handlers with that element
 * as sender. Only handlers added before a raise are called during it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZensaNoLibrary.Eventing
{
    public class RoutedEventArgsEx : EventArgs
    {
        public RoutedEventArgsEx(RoutedEventEx routedEvent)
        {
            RoutedEvent = routedEvent;
        }

        public RoutedEventEx RoutedEvent { get; private set; }
    }

    public static class EventManagerEx
    {
        /// <summary>
        /// RaiseEventEx below does not read the strategy or the handler type, so an event bubbles
        /// whatever was given here.
        /// </summary>
        public static RoutedEventEx RegisterRoutedEvent(string name, RoutingStrategy routingStrategy, Type handlerType, Type ownerType)
        {
            return new RoutedEventEx(name, routingStrategy, handlerType, ownerType);
        }
    }

    /// <summary>
    /// Handlers of custom routed events, kept per element. A raised event bubbles: it reaches the
    /// element's own handlers and then each ancestor's in turn.
    /// </summary>
    public static class UIElementExtensions
    {
        /// <summary>
        /// Keyed weakly by element, so a registered handler does not keep its element alive; each
        /// event's handlers run in the order they were added.
        /// </summary>
        private static ConditionalWeakTable<UIElement, Dictionary<RoutedEventEx, List<Delegate>>> Handlers = new ConditionalWeakTable<UIElement, Dictionary<RoutedEventEx, List<Delegate>>>();

        public static void AddHandlerEx(this UIElement element, RoutedEventEx routedEvent, Delegate handler)
        {
            Dictionary<RoutedEventEx, List<Delegate>> ByEvent = Handlers.GetOrCreateValue(element);
            if (!ByEvent.ContainsKey(routedEvent))
            {
                ByEvent[routedEvent] = new List<Delegate>();
            }
            // A handler added twice is kept twice and runs twice per raise.
            ByEvent[routedEvent].Add(handler);
        }

        public static void RemoveHandlerEx(this UIElement element, RoutedEventEx routedEvent, Delegate handler)
        {
            Dictionary<RoutedEventEx, List<Delegate>> ByEvent;
            if (Handlers.TryGetValue(element, out ByEvent) && ByEvent.ContainsKey(routedEvent))
            {
                // List.Remove takes out only the first match, so a handler added twice needs two
                // removals. Removing one that was never added does nothing.
                ByEvent[routedEvent].Remove(handler);
            }
        }

        public static void RaiseEventEx(this UIElement element, RoutedEventArgsEx args)
        {
            // Climbs through FrameworkElement.Parent, the logical parent. The walk ends at an
            // element with no parent or one that is not a FrameworkElement.
            for (UIElement Step = element; Step != null; Step = Step is FrameworkElement ? ((FrameworkElement)Step).Parent as UIElement : null)
            {
                Dictionary<RoutedEventEx, List<Delegate>> ByEvent;
                if (Handlers.TryGetValue(Step, out ByEvent) && ByEvent.ContainsKey(args.RoutedEvent))
                {
                    // Iterates over a copy, so a handler that adds or removes handlers for this
                    // event while it runs does not break the loop.
                    foreach (Delegate Handler in ByEvent[args.RoutedEvent].ToArray())
                    {
                        // Each level's handlers receive that element as sender and the same args,
                        // and nothing stops the climb. An exception thrown by a handler comes out
                        // wrapped in a TargetInvocationException and skips every handler after it.
                        Handler.DynamicInvoke(Step, args);
                    }
                }
            }
        }
    }
}
