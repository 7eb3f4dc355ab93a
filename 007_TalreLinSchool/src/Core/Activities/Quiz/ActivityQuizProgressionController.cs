/*
 * Tracks a position in a quiz made of several configs, each holding Step questions, as a config
 * index plus a step within it. That position maps to a flat question index used for progression
 * and per-question error counts. Forward and backward moves carry over config boundaries, stopping
 * at step 0 of the first config and at Step of the last, which IsFull treats as finished. After
 * each computed move, the current config is passed to the IConfigurable owner unless the quiz is
 * full, and then onStep fires. Error counts live in a map keyed by flat index and are seeded from
 * saved progression by Configure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Activities.Quiz
{
  /// <summary>
  /// Non-generic base that exposes position, counts and navigation without the config type.
  /// </summary>
  public abstract class ActivityQuizProgressionController
  {
    public abstract void NextStep();
    public abstract void PreviousStep();

    public abstract void NextConfig();
    public abstract void PreviousConfig();

    public abstract void AddStep(int _stp, bool _immediate = true);

    protected int currentIndex;
    protected int currentStep;

    protected int configCount;
    protected int stepCount;

    public int CurrentIndex                                         => currentIndex;
    public int CurrentStep                                          => currentStep;

    public int                      ConfigCount                     => configCount;
    public int                      StepCount                       => stepCount;

    public abstract int             GetCurrentQuestionStepIndex     ();
    public abstract int             GetTotalQuestionCount           ();
    public string                           configName              =   "Conf X";

    public abstract float GetProgression();
  }

  public sealed class ActivityQuizProgressionController<T>: ActivityQuizProgressionController, IConfigurable<ActivityQuizProgression> where T : ActivityQuizConfig
  {
    public List<T> Configs                                          => configs;
    readonly List<T>                        configs                 =   new List<T>();
    /// <summary>
    /// Receives the current config from each ComputeStep.
    /// </summary>
    readonly IConfigurable<T>               configurable;
    /// <summary>
    /// Error counts keyed by flat question index, as returned by GetCurrentQuestionStepIndex.
    /// </summary>
    Dictionary<int, int>                    ErrorPerStepMap         =   new Dictionary<int, int>();

    public Action                           onNext;
    public Action                           onPrevious;
    /// <summary>
    /// Raised at the end of every ComputeStep, including those triggered by config moves.
    /// </summary>
    public Action                           onStep;

    public ActivityQuizProgressionController(IConfigurable<T> _configurable, int _index = 0)
    {
      configurable                                                  =   _configurable;
      currentIndex                                                  =   _index;
    }
    
    /// <summary>
    /// Refreshes stepCount from the current config, hands the config to the owner only while the
    /// quiz is not full, then raises onStep.
    /// </summary>
    public void ComputeStep()
    {
      stepCount                                                     =   configs[currentIndex].Step;

      if(!IsFull()) configurable.Configure(CurrentConfig);

      onStep?.Invoke();
    }

    public void AddConfig(T _conf)
    {
      // A config already in the list is not added again.
      if(!configs.Contains(_conf)) configs.Add(_conf);

      configCount                                                   =   configs.Count;
    }

    public void AddConfigs(List<T> _configs)
    {
      // Unlike AddConfig, this appends without checking for configs already present.
      configs.AddRange(_configs);
      configCount                                                   =   configs.Count;
    }
    /// <summary>
    /// Replaces the list and count, but leaves the position and error map as they are.
    /// </summary>
    public void SetConfigs(List<T> _configs)
    {
      configs.Clear();
      configs.AddRange(_configs);
      configCount = configs.Count;
    }
    public T CurrentConfig                                          => configs[currentIndex];

    /// <summary>
    /// onNext fires after the move, after the onStep raised by ComputeStep.
    /// </summary>
    public override void NextStep()
    {
      currentStep                                                   ++;

      // Moving past the last step of a config goes to step 0 of the next one; on the last config
      // the step stops at Step, which is what IsFull checks for.
      if(currentStep >= configs[currentIndex].Step && currentIndex < configs.Count - 1)
      {
        NextConfig();
      }
      else
      {
        currentStep                                                 =   Mathf.Min(currentStep, configs[currentIndex].Step);
        ComputeStep();
        
      }

      onNext?.Invoke();
    }

    /// <summary>
    /// Going below step 0 lands on step 0 of the previous config, not on its last step, because
    /// SetIdx resets the step.
    /// </summary>
    public override void PreviousStep()
    {
      currentStep                                                   --;

      if(currentStep < 0)
      {
        PreviousConfig();
      }
      else
      {
        ComputeStep();
      }

      onPrevious?.Invoke();
    }

    public override void NextConfig()                               =>  MoveIdx_LL(1);
    public override void PreviousConfig()                           =>  MoveIdx_LL(-1);

    void MoveIdx_LL(int _step)                                      =>  SetIdx(currentIndex + _step);
    /// <summary>
    /// The index is clamped, so NextConfig on the last config or PreviousConfig on the first keeps
    /// the index but resets the step to 0.
    /// </summary>
    void SetIdx(int _idx)
    {
      currentStep                                                   =   0;
      currentIndex                                                  =   Mathf.Clamp(_idx, 0, configs.Count - 1);

      ComputeStep();
    }

    /// <summary>
    /// Restores the position and reloads the error map from the saved list; a null list leaves the
    /// map unchanged. It does not call ComputeStep.
    /// </summary>
    public void Configure(ActivityQuizProgression Conf)
    {
      currentIndex                                                  =   Conf.index;
      currentStep                                                   =   Conf.step;

      if(Conf.errors != null)
      {
          ErrorPerStepMap.Clear();

          for(int i = 0; i < Conf.errors.Count; i++)
          {
              ErrorPerStepMap.Add(i, Conf.errors[i]);
          }
      }
    }

    /// <summary>
    /// Builds a saved progression with one error entry per question in config order, using 0 for
    /// indexes missing from the map.
    /// </summary>
    public ActivityQuizProgression GetConfig()
    {
      ActivityQuizProgression _r                                    =   new ActivityQuizProgression() { index = currentIndex, step = currentStep };

      List<int> errors                                              =   new List<int>();
      int actualIndex                                               =   0;
        foreach (var config in configs)
      {
        for(int step = 0; step < config.Step; step ++)
        {
          errors.Add(ErrorPerStepMap.ContainsKey(actualIndex) ? ErrorPerStepMap[actualIndex] : 0);
          actualIndex                                               ++;
        }
      }

      _r.errors                                                     =   errors;
      return                                                        _r;
    }
    
    /// <summary>
    /// A negative count moves back by its size; for example, -2 calls RemoveSteps(2). Without
    /// _immediate the position changes silently, with no ComputeStep and no onStep.
    /// </summary>
    public override void AddStep(int _stp, bool _immediate = true)
    {
      if(_stp < 0)      RemoveSteps(Mathf.Abs(_stp));
      else              AddSteps(_stp);

      if(_immediate) ComputeStep();
    }

    /// <summary>
    /// Overflow carries into the next config. For example, with configs of 3 and 4 steps, adding 3
    /// at index 0 step 2 gives step 5 and a remainder of 2, so the result is index 1 step 2. On the
    /// last config the step stops at Step.
    /// </summary>
    void AddSteps (int _steps)
    {
      currentStep += _steps;

      var config = configs[currentIndex];
      if(currentStep >= config.Step)
      {
        if(currentIndex == configs.Count - 1)
        {
          currentStep = config.Step;
          return;
        }
        else
        {
          int _remSt                                                =   currentStep - config.Step;
          currentIndex                                              =   Mathf.Min(configs.Count - 1, currentIndex + 1);
          currentStep                                               =   0;
          AddSteps(_remSt);
        }
      }
    }

    /// <summary>
    /// Going below 0 moves to the previous config at its Step and removes the leftover. For
    /// example, with configs of 3 and 4, removing 2 at index 1 step 1 gives -1, which becomes index
    /// 0 step 3 minus 1, or step 2. On the first config the step stops at 0.
    /// </summary>
    void RemoveSteps(int _steps)
    {
      currentStep                                                   -=  _steps;

      if(currentStep > -1) return;

      if(currentIndex == 0)
      {
        currentStep = 0;
        return;
      }
      else
      {
        currentIndex                                                =   Mathf.Max(0, currentIndex - 1);
        int _remSt                                                  =   currentStep;

        currentStep                                                 =   configs[currentIndex].Step;
        RemoveSteps(Mathf.Abs(_remSt));
      }
    }

    /// <summary>
    /// Sums Step over earlier configs and adds the current step; for example, configs of 3 and 4 at
    /// index 1 step 2 give 5.
    /// </summary>
    public override int GetCurrentQuestionStepIndex()
    {
      int _res                                                      =   0;

      for(int i = 0; i < currentIndex; i ++)
        _res                                                        +=  configs[i].Step;

      _res                                                          +=  currentStep;

      return _res;
    }

    /// <summary>
    /// Sums Step over configs before currentIndex - 1 and adds currentStep;
    /// GetPreviousStepErrorCount uses the result as its map key.
    /// </summary>
    private int GetPreviousQuestionStepIndex()
    {
        int _res = 0;

        for (int i = 0; i < currentIndex - 1; i++)
            _res += configs[i].Step;

        _res += currentStep;

        return _res;
    }


    public override int GetTotalQuestionCount()
    {
      int _res                                                      =   0;
      
        for (int i = 0; i < configs.Count; i ++)
            _res                                                    +=  configs[i].Step;

      return _res;
    }

    /// <summary>
    /// The divisor is at least 1, so an empty config list gives no division by zero.
    /// </summary>
    public override float GetProgression()                          =>  ((float)GetCurrentQuestionStepIndex()) / Mathf.Max( 1, GetTotalQuestionCount() );
    
    /// <summary>
    /// True only on the last config once the step has reached its Step; a last config of 4 steps is
    /// full at step 4.
    /// </summary>
    public bool IsFull() 
    {
      bool _bool                                                    =   currentIndex == configs.Count - 1 && 
                                                                        !(currentStep < configs[currentIndex].Step);
      return _bool;
    }

    /// <summary>
    /// Rewinds the position without calling ComputeStep and without clearing the error map.
    /// </summary>
    public void Reset()
    {
      currentIndex = 0;
      currentStep = 0;
    }

    public void SetCurrentStepErrorCount(int _errorCount)
    {
      ErrorPerStepMap[GetCurrentQuestionStepIndex()] = _errorCount;
    }

    public int GetCurrentStepErrorCount()
    {
      int _errorCount = 0;
      if (ErrorPerStepMap.ContainsKey(GetCurrentQuestionStepIndex()))
      {
          _errorCount = ErrorPerStepMap[GetCurrentQuestionStepIndex()];
      }
      return _errorCount;
    }

    public int GetPreviousStepErrorCount()
    {
      int _errorCount = 0;
      if (ErrorPerStepMap.ContainsKey(GetPreviousQuestionStepIndex()))
        _errorCount = ErrorPerStepMap[GetPreviousQuestionStepIndex()];

      return _errorCount;
    }

    /// <summary>
    /// Adds to the current question's stored count, treating a missing entry as 0.
    /// </summary>
    public void IncreaseCurrentStepErrorCount(int _count)
    {
      int _errorCount                                               =   GetCurrentStepErrorCount() + _count;
      ErrorPerStepMap[GetCurrentQuestionStepIndex()]                = _errorCount;
    }
  }
}
