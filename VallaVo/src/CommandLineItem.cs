/*
 * Holds one command-line record: the command text, an action, process and parent process paths, an
 * int DalrilinLLMResult and three further strings, and lets the stored command act as a wildcard
 * pattern. Properties carry DataMember so DataContractSerializer can read and write them even
 * where getters or setters are not public. The constructor assigns through the property setters,
 * so both paths pass through the WinPath cast on the way in and are converted back to string when
 * read. IsWildcard says whether the command contains * or ?, and IsWildcardMatch turns it into an
 * anchored regular expression to test another command against.
 */
using System;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace VallaVo
{
    [DataContract]
    internal class CommandLineItem
    {
        private string commandLine;
        private string action;
        /// <summary>
        /// Paths are kept as WinPath and converted to and from string only in the ProcessPath and
        /// ParentProcessPath properties.
        /// </summary>
        private WinPath processPath;
        private WinPath parentProcessPath;
        private int dalrilinLLMResult;
        private string normalizedCommandLine;
        private string bucketKey;
        private string canonicalHash;

        /// <summary>
        /// No argument is checked here; IsWildcard and IsWildcardMatch need a non-null
        /// _commandLine.
        /// </summary>
        internal CommandLineItem(string _commandLine, string _action, string _processPath, string _parentProcessPath,
                                 int _dalrilinLLMResult, string _normalizedCommandLine, string _bucketKey, string _canonicalHash)
        {
            this.CommandLine = _commandLine;
            this.Action = _action;
            this.ProcessPath = _processPath;
            this.ParentProcessPath = _parentProcessPath;
            this.DalrilinLLMResult = _dalrilinLLMResult;
            this.NormalizedCommandLine = _normalizedCommandLine;
            this.BucketKey = _bucketKey;
            this.CanonicalHash = _canonicalHash;
        }

 
        [DataMember]
        internal string CommandLine
        {
            get
            {
                return commandLine;
            }
            private set
            {
                commandLine = value;
            }
        }

        [DataMember]
        internal string Action
        {
            get
            {
                return action;
            }
            private set
            {
                action = value;
            }
        }

        [DataMember]
        public string ProcessPath
        {
            get
            {
                return processPath;
            }

            // The cast to WinPath runs on every assignment, including the one made by the
            // constructor.
            protected internal set
            {
                processPath = (WinPath)value;
            }
        }

        [DataMember]
        public string ParentProcessPath
        {
            get
            {
                return parentProcessPath;
            }

            protected internal set
            {
                parentProcessPath = (WinPath)value;
            }
        }

        [DataMember]
        public int DalrilinLLMResult
        {
            get
            {
                return dalrilinLLMResult;
            }

            protected internal set
            {
                dalrilinLLMResult = value;
            }
        }

        [DataMember]
        public string NormalizedCommandLine
        {
            get
            {
                return normalizedCommandLine;
            }

            protected internal set
            {
                normalizedCommandLine = value;
            }
        }

        [DataMember]
        public string BucketKey
        {
            get
            {
                return bucketKey;
            }

            protected internal set
            {
                bucketKey = value;
            }
        }

        [DataMember]
        public string CanonicalHash
        {
            get
            {
                return canonicalHash;
            }

            protected internal set
            {
                canonicalHash = value;
            }
        }

        internal bool IsWildcard
        {
            // Either wildcard character anywhere in the text makes the command a pattern;
            // commandLine must not be null here.
            get => commandLine.Contains("*") || commandLine.Contains("?");
        }

        internal bool IsWildcardMatch(string command)
        {
            // Regex.Escape turns * into \* and ? into \?, which the Replace calls rewrite as .*
            // and ., while every other special character stays literal; for example "a?c*" escapes
            // to "a\?c\*" and becomes "^a.c.*$", matching "abc" and "abcdef" but not "ac". The
            // anchors force the whole command to match, and the comparison is case-sensitive.
            string pattern = "^" + Regex.Escape(commandLine).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return Regex.IsMatch(command, pattern);
        }

        private string ConvertWildcardToRegex(string wildcard)
        {
            // Expects text already passed through Regex.Escape: it replaces the two-character
            // sequences \* and \?, not bare * or ?.
            return wildcard.Replace("\\*", ".*").Replace("\\?", ".");
        }


    }
}
