/*
 * Generic state holder with a current state and hook methods, and a state machine whose table maps
 * each state to a map from trigger to action.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class State<S>
{
    public S CurState;
    
    protected void OnEnterState()
    {
        
    }

    protected void OnEixtState()
    {
        
    }
    public void Process()
    {
        
    }
}

public class StateMachine<S, T>
{
    protected IDictionary<S, IDictionary<T, Action>> stateMachine;

    public StateMachine()
    {
    }


} 
