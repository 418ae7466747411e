/*
 * Kinds of event, from camera, server and storage problems to analytics and software triggers.
 * undefinedEvent takes the default value 0, and each later member counts up by one in order.
 * Inserting a member therefore shifts the number of every member after it.
 */
namespace WaveVMSApi
{
    public enum enumEventType
    {
        undefinedEvent,
        cameraMotionEvent,
        cameraInputEvent,
        cameraDisconnectEvent,
        storageFailureEvent,
        networkIssueEvent,
        cameraIpConflictEvent,
        serverFailureEvent,
        serverConflictEvent,
        serverStartEvent,
        licenseIssueEvent,
        backupFinishedEvent,
        softwareTriggerEvent,
        analyticsSdkEvent,
        pluginDiagnosticEvent,
        poeOverBudgetEvent,
        fanErrorEvent,
        analyticsSdkObjectDetected,
        serverCertificateError,
        systemHealthEvent,
        maxSystemHealthEvent,
        anyCameraEvent,
        anyServerEvent,
        anyEvent,
        userDefinedEvent
    }
}
