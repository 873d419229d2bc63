/*
 * Logs an exception's message and stack trace as one engine error entry.
 */
using System;
using UnityEngine;

namespace Core.Utility
{
    public static class Error
    {
        public static void PrintExceptionMessageWithStackTrace(Exception e)
        {
            Debug.LogError(e.Message + "\n" + e.StackTrace);
        }
    }
}
