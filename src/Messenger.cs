/*
 * Gives a string-keyed publish and subscribe API with zero, one or two typed arguments, where each
 * handler may also return a value. Every method forwards registration and lookup to
 * MessengerInternal: AddListener and RemoveListener pass the delegate straight through, and each
 * Broadcast first calls OnBroadcasting with the event name and mode, then fetches the handlers as
 * an array of the exact delegate type it will invoke. The overloads without a mode use
 * MessengerInternal.DEFAULT_MODE. Handlers run one after another in array order on the calling
 * thread.
 */
using System;
using System.Linq;

/// <summary>
/// 消息传递机制
/// </summary>
public static class Messenger {
    public static void AddListener(string eventType, Action handler) {
        MessengerInternal.AddListener(eventType, handler);
    }
    /// <summary>
    /// Func listeners are read back by the Broadcast overloads that take returnCall, which ask for
    /// Func&lt;TReturn&gt;; the plain overloads ask for Action.
    /// </summary>
    public static void AddListener<TReturn>(string eventType, Func<TReturn> handler) {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action handler) {
        MessengerInternal.RemoveListener(eventType, handler);
    }
    public static void RemoveListener<TReturn>(string eventType, Func<TReturn> handler) {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    public static void Broadcast(string eventType) {
        Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
    }
    public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall) {
        Broadcast(eventType, returnCall, MessengerInternal.DEFAULT_MODE);
    }
    public static void Broadcast(string eventType, MessengerMode mode) {
        MessengerInternal.OnBroadcasting(eventType, mode);
        // The handlers are taken as an array before any of them runs; with no elements the loop
        // does nothing.
        Action[] array = MessengerInternal.GetInvocationList<Action>(eventType);
        for (int i = 0; i < array.Length; i++) {
            array[i]();
        }
    }
    public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall, MessengerMode mode) {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Func<TReturn>[] array = MessengerInternal.GetInvocationList<Func<TReturn>>(eventType);
        // Select is lazy, so each handler runs just before its result goes to returnCall: for
        // handlers A then B the order is A, returnCall(a), B, returnCall(b). Cast<TReturn> leaves
        // values already of that type unchanged.
        foreach (TReturn ret in array.Select(del => del()).Cast<TReturn>()) {
            returnCall(ret);
        }
    }
}

/// <summary>
/// 消息传递机制 T
/// </summary>
/// <typeparam name="T"></typeparam>
public static class Messenger<T> {

    /// <summary>
    /// Each distinct T gives a separate static class, so Messenger&lt;int&gt; and
    /// Messenger&lt;string&gt; are different types, yet all of them call the same MessengerInternal
    /// keyed by the event string.
    /// </summary>
    public static void AddListener(string eventType, Action<T> handler) {
        MessengerInternal.AddListener(eventType, handler);
    }
    public static void AddListener<TReturn>(string eventType, Func<T, TReturn> handler) {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action<T> handler) {
        MessengerInternal.RemoveListener(eventType, handler);
    }
    public static void RemoveListener<TReturn>(string eventType, Func<T, TReturn> handler) {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    public static void Broadcast(string eventType, T arg1) {
        Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
    }
    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall) {
        Broadcast(eventType, arg1, returnCall, MessengerInternal.DEFAULT_MODE);
    }
    public static void Broadcast(string eventType, T arg1, MessengerMode mode) {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Action<T>[] array = MessengerInternal.GetInvocationList<Action<T>>(eventType);
        for (int i = 0; i < array.Length; i++) {
            array[i](arg1);
        }
    }
    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall, MessengerMode mode) {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Func<T, TReturn>[] array = MessengerInternal.GetInvocationList<Func<T, TReturn>>(eventType);
        // As in the argument-free version, each handler is called with arg1 and its result is
        // handed to returnCall before the next handler runs.
        foreach (TReturn ret in array.Select(del => del(arg1)).Cast<TReturn>()) {
            returnCall(ret);
        }
    }
}

/// <summary>
/// 消息传递机制 T U
/// </summary>
/// <typeparam name="T"></typeparam>
/// <typeparam name="U"></typeparam>
public static class Messenger<T,U> {
    /// <summary>
    /// The two-argument variant mirrors Messenger&lt;T&gt;, passing arg1 then arg2 to each handler.
    /// </summary>
    public static void AddListener(string eventType, Action<T,U> handler) {
        MessengerInternal.AddListener(eventType, handler);
    }
    public static void AddListener<TReturn>(string eventType, Func<T,U, TReturn> handler) {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action<T,U> handler) {
        MessengerInternal.RemoveListener(eventType, handler);
    }
    public static void RemoveListener<TReturn>(string eventType, Func<T,U, TReturn> handler) {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    public static void Broadcast(string eventType, T arg1,U arg2) {
        Broadcast(eventType, arg1,arg2, MessengerInternal.DEFAULT_MODE);
    }
    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, Action<TReturn> returnCall) {
        Broadcast(eventType, arg1, arg2, returnCall, MessengerInternal.DEFAULT_MODE);
    }
    public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode) {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Action<T, U>[] array = MessengerInternal.GetInvocationList<Action<T, U>>(eventType);
        for (int i = 0; i < array.Length; i++) {
            array[i](arg1,arg2);
        }
    }
    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, Action<TReturn> returnCall, MessengerMode mode) {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Func<T,U, TReturn>[] array = MessengerInternal.GetInvocationList<Func<T, U,TReturn>>(eventType);
        // Results are streamed one by one to returnCall in handler order.
        foreach (TReturn ret in array.Select(del => del(arg1, arg2)).Cast<TReturn>()) {
            returnCall(ret);
        }
    }
}
