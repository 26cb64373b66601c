/*
 * Pairs a read-write progress value with an assignable OnProgressMax callback.
 */
using System;

public interface IProgress
{
    float Progress { get; set; }
    Action OnProgressMax { get; set; }
}
