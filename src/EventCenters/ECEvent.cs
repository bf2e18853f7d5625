/*
 * Provides a global string-keyed publish/subscribe channel. EventCenter forwards every call to one
 * static EventDispatch, whose dictionary maps each key to a multicast DelegateFunc combined with
 * += and -=. Dispatching a ZEvent stamps it with the dispatcher and synchronously invokes the
 * handlers under its eventKey, and keys with no handlers are ignored. EventMsg holds the key
 * strings, and a ZEvent carries one optional untyped payload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EventCenters {
    public class EventCenter
    {
        /// <summary>
        /// Single shared dispatcher, so every listener and dispatch made through the static methods
        /// meets in one dictionary.
        /// </summary>
        private  static EventDispatch eventHandler=new EventDispatch();
        public static void AddEventListener(string key, DelegateFunc fun)
        {
            eventHandler.addEventListener(key, fun);
        }
        /// <summary>
        /// Adds fun when isAddRem is true and removes it otherwise, so one call site can subscribe
        /// or unsubscribe depending on a flag.
        /// </summary>
        public static void UPEventListener(bool isAddRem, string eventType, DelegateFunc fun)
        {
            if (isAddRem == true)
            {
                eventHandler.addEventListener(eventType, fun);
            }
            else
            {

                eventHandler.removeEventListener(eventType, fun);
            }

        }
        public static void DispatchEvent( ZEvent ev)
        {
            eventHandler.dispatchEvent(ev);
        }

        public static void RemoveEventListener(string eventType, DelegateFunc func)
        {
            eventHandler.removeEventListener(eventType, func);
        }
        /// <summary>
        /// Drops every handler under eventType at once, including those that other subscribers
        /// added.
        /// </summary>
        public static void RemoveEventListener(string eventType)
        {
            eventHandler.removeEventListener(eventType);
        }
    }

    public class EventDispatch{
        protected Dictionary<string, DelegateFunc> delegateDic = new Dictionary<string,DelegateFunc>();
        public EventDispatch()
        { 
        }
        /// <summary>
        /// Duplicate registrations are kept: adding the same func twice makes it run twice per
        /// dispatch, and one removal takes off only one copy.
        /// </summary>
        public void addEventListener(string key, DelegateFunc func)
        {
            if (delegateDic.ContainsKey(key))
            {
                delegateDic[key] += func;
            }
            else{
                delegateDic.Add(key,func);
            }
        } 
        public void dispatchEvent( ZEvent ev){
            // Overwrites any earlier value, so a reused ZEvent reports the last dispatcher that
            // handled it.
            ev.current=this;
            if (delegateDic.ContainsKey(ev.eventKey))
            {            
                // Handlers run in registration order on the caller's thread, and an exception in
                // one skips the rest.
                delegateDic[ev.eventKey](ev);                
            }
        }
    
        public void removeEventListener(string key, DelegateFunc func)
        {
            if (delegateDic.ContainsKey(key))
            {
                delegateDic[key] -= func;
                // Subtracting the last handler leaves null, so the key is removed, which stops
                // dispatchEvent from invoking a null delegate.
                if (delegateDic[key] == null)
                {
                    delegateDic.Remove(key);
                }

            }
        }
        public void removeEventListener(string key)
        {
            if (delegateDic.ContainsKey(key))
            {
                delegateDic.Remove(key);
            }
        }
    }

    /// <summary>
    /// The string values, not the constant names, are what the dictionary matches.
    /// </summary>
    public class EventMsg
    {
        public const string OPEN_DIALOG_START = "opendialogstart";
        public const string OPEN_DIALOG_END = "opendialogend";
        public const string BACK_CLICK = "backclick";
        public const string RATE_DIALOG_END = "rateEnd";
        public const string SHOW_WRONG_SPIN = "showspin";
        public const string HIDE_SETTINGMENU = "hidesettingmenu";
        public const string UPDATE_VIEW = "updateview";
       
        public const string CONTROLL_DAILYSPIN = "controlldailyspin";
        public const string CONTROLL_LUCKYSPIN= "controllluckyspin";
        public const string FREEGIFTGO_STATE = "freegiftgostate";
    }

    public class ZEvent
    {
        public EventDispatch current;
        public string eventKey;
        /// <summary>
        /// Receivers cast this themselves; for example, WrongWordSpinDialog.SetSpin unboxes it to
        /// float.
        /// </summary>
        public System.Object eventValue;
      
        public ZEvent(string key)
        {
            eventKey = key;
        }
        public ZEvent(string key, System.Object value)
        {
            eventKey = key;
            eventValue = value;
            
        }
   
    }






}
