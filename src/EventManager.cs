/*
 * Routes events by EVENT_TYPE to registered callbacks, keeping one map for OnEvent listeners that
 * take a GameObject and another for OutputNarration subtitle handlers that take an int. A single
 * instance survives scene loads; posting calls a type's handlers in registration order, and after
 * each level load the listener map is rebuilt without handlers that compare equal to null and
 * without empty types.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventManager : MonoBehaviour
{
    private static EventManager instance;

    public static EventManager Instance { get => instance;
        // The setter ignores its value, so only Awake assigns the instance.
        set {  } 
    }
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Later copies destroy only this component, leaving their GameObject in place, so the
            // first instance stays the one Instance returns.
            DestroyImmediate(this);
        }
    }
    public delegate void OnEvent(EVENT_TYPE Event_Type, GameObject Param = null);
    public delegate void OutputNarration(EVENT_TYPE Event_Type, int Param);
    private Dictionary<EVENT_TYPE, List<OnEvent>> Listeners = new Dictionary<EVENT_TYPE, List<OnEvent>>();
    private Dictionary<EVENT_TYPE, List<OutputNarration>> Subtitltes = new Dictionary<EVENT_TYPE, List<OutputNarration>>();

    //리스너에 이벤트 종류와 액션을 추가
    public void AddListener(EVENT_TYPE Event_Type, OnEvent Listener)
    {
        List<OnEvent> listenerList = null;
        if (Listeners.TryGetValue(Event_Type, out listenerList))
        {
            // Duplicates are not checked, so a listener added twice is called twice per post.
            listenerList.Add(Listener);
            return;
        }
        listenerList = new List<OnEvent>();
        listenerList.Add(Listener);
        Listeners.Add(Event_Type, listenerList);
    }

    public void AddSubtitle(EVENT_TYPE Event_Type, OutputNarration Subtitle)
    {
        List<OutputNarration> subtitleList = null;
        if (Subtitltes.TryGetValue(Event_Type, out subtitleList))
        {
            subtitleList.Add(Subtitle);
            return;
        }
        subtitleList = new List<OutputNarration>();
        subtitleList.Add(Subtitle);
        Subtitltes.Add(Event_Type, subtitleList);
    }

    //이벤트 타입에 해당하는 리스너 콜
    public void PostNotification(EVENT_TYPE Event_Type, GameObject Param = null)
    {
        List<OnEvent> onEvents;
        if(!Listeners.TryGetValue(Event_Type, out onEvents))
        {
            return;
        }
        // Count is re-read on each pass, so listeners added during a post are called in that same
        // post.
        for (int i = 0; i < onEvents.Count; i++)
        {
            if (!onEvents[i].Equals(null))
            {
                onEvents[i](Event_Type, Param);
            }
        }
    }

    public void PostNarration(EVENT_TYPE Event_Type, int num)
    {
        List<OutputNarration> outputs;
        if (!Subtitltes.TryGetValue(Event_Type, out outputs))
        {
            return;
        }
        for (int i = 0; i < outputs.Count; i++)
        {
            if (!outputs[i].Equals(null))
            {
                outputs[i](Event_Type, num);
            }
        }
    }

    //이벤트 타입 하나의 리스너를 모두 지우고 싶을 때
    public void RemoveEvent(EVENT_TYPE Event_Type)
    {
        if (!Listeners.ContainsKey(Event_Type))
        {
            return;
        }
        Listeners.Remove(Event_Type);
    }

    public void RemoveAllEvents()
    {
        // Clears only the listener map; handlers in Subtitltes stay registered.
        Listeners.Clear();
    }
    //파괴된 오브젝트 삭제
    public void RemoveRedundancies()
    {
        Dictionary<EVENT_TYPE, List<OnEvent>> tmpListeners = new Dictionary<EVENT_TYPE, List<OnEvent>>();

        foreach (KeyValuePair<EVENT_TYPE, List<OnEvent>> Item in Listeners)
        {
            for (int i = Item.Value.Count - 1; i >= 0; i--)
            {
                if (Item.Value[i].Equals(null))
                {
                    Item.Value.RemoveAt(i);
                }

            }
            if (Item.Value.Count > 0)
            {
                // Types left with no listeners are dropped rather than kept as empty lists.
                tmpListeners.Add(Item.Key, Item.Value);
            }
        }

        Listeners = tmpListeners;
    }

    private void OnLevelWasLoaded()
    {
        RemoveRedundancies();
    }
}
