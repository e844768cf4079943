/*
 * Callback shape for ProtocolRun: parsed response or null, exception or null, and the raw body
 * text or null.
 */
using System;

namespace QuickTransferLibV2.Protocol
{
    public delegate void ProtocolCallback<T>(T respContent, Exception ex, string svrResponse);
}
