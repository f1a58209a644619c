// Sustituto de la plataforma del teléfono (Android/iOS) para Xamarin.Forms: el hilo de la interfaz y los servicios que los renderers dan.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Fenroza.Host
{
    /// <summary>
    /// El hilo de la interfaz: una cola que el hilo principal atiende.
    /// </summary>
    public sealed class HiloDeInterfaz : SynchronizationContext
    {
        /// <summary>
        /// Unbounded queue of callbacks and their state. Post adds to it from any thread, and only
        /// the thread inside Ejecutar takes from it.
        /// </summary>
        readonly BlockingCollection<(SendOrPostCallback, object)> cola = new BlockingCollection<(SendOrPostCallback, object)>();

        /// <summary>
        /// Stays -1 until Ejecutar runs. IsInvokeRequired compares against it, so before then every
        /// thread counts as off the interface thread.
        /// </summary>
        public int HiloId { get; private set; } = -1;

        /// <summary>
        /// Counts queued callbacks not yet taken; the one running now is not included.
        /// Arranque.Esperar treats zero here as one of its signs of an idle app.
        /// </summary>
        public int Pendientes => cola.Count;

        /// <summary>
        /// Never runs the callback inline, even on the interface thread. It always waits its turn
        /// in the queue.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state) => cola.Add((d, state));

        /// <summary>
        /// Returns the same instance, so every copy posts to the one shared queue.
        /// </summary>
        public override SynchronizationContext CreateCopy() => this;

        public void Ejecutar(Func<Task> entrada)
        {
            HiloId = Environment.CurrentManagedThreadId;
            var anterior = Current;
            SetSynchronizationContext(this);
            Task tarea = null;
            // The entry is posted instead of called directly, so it starts inside the loop with
            // this context current. Its awaits then resume through Post on this same thread.
            Post(_ => tarea = entrada(), null);
            // The task is null until the first queued item runs. The loop ends once the entry's
            // task has completed, even if callbacks are still queued.
            while (tarea == null || !tarea.IsCompleted)
            {
                // The 20 ms timeout lets the loop re-check completion when nothing is queued.
                if (cola.TryTake(out var item, 20))
                {
                    // A callback's exception is only written to the console and the loop goes on.
                    // Failures of the entry's own task surface below.
                    try { item.Item1(item.Item2); }
                    catch (Exception ex) { Console.WriteLine("[error] " + ex); }
                }
            }
            SetSynchronizationContext(anterior);
            // Rethrows the entry task's exception, if any, after the previous context is restored.
            tarea.GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// Installed as Device.PlatformServices, so Xamarin.Forms reaches the interface thread, timers
    /// and sizes through this class.
    /// </summary>
    class ServiciosDePlataforma : IPlatformServices
    {
        readonly HiloDeInterfaz ui;

        public ServiciosDePlataforma(HiloDeInterfaz ui) { this.ui = ui; }

        public List<Uri> UrisAbiertas { get; } = new List<Uri>();

        public bool IsInvokeRequired => Environment.CurrentManagedThreadId != ui.HiloId;

        public string RuntimePlatform => "Consola";

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <summary>
        /// Queues the action instead of running it, even when called from the interface thread.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => ui.Post(_ => action(), null);

        /// <summary>
        /// Its EnableTimer starts nothing, so no frame signals are ever sent by this ticker.
        /// </summary>
        public Ticker CreateTicker() => new TickerDeConsola();

        public Assembly[] GetAssemblies()
        {
            var contexto = AssemblyLoadContext.GetLoadContext(GetType().Assembly);
            // In the default load context this returns every assembly of the domain. Otherwise it
            // returns only the assemblies of this class's own context.
            return contexto == AssemblyLoadContext.Default ? AppDomain.CurrentDomain.GetAssemblies() : contexto.Assemblies.ToArray();
        }

        /// <summary>
        /// Uses string.GetHashCode, which .NET randomizes per process, so the same input gives
        /// different text in different runs.
        /// </summary>
        public string GetHash(string input) => input.GetHashCode().ToString("x");

        /// <summary>
        /// Returns the same value as GetHash, not an MD5 digest.
        /// </summary>
        public string GetMD5Hash(string input) => GetHash(input);

        public Color GetNamedColor(string name) => Color.Default;

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                // Covers NamedSize.Default and any other value.
                default: return 16;
            }
        }

        /// <summary>
        /// Every view measures 100 by 20, whatever the constraints.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));

        /// <summary>
        /// No network access is made; every URI yields an empty stream.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(new MemoryStream());

        public IIsolatedStorageFile GetUserStoreForApplication() => new AlmacenVacio();

        public void OpenUriAction(Uri uri)
        {
            // Kept so callers can read the opened URIs through Arranque.UrisAbiertas.
            UrisAbiertas.Add(uri);
            Console.WriteLine("[abrir] " + uri);
        }

        public void QuitApplication() { }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer t = null;
            // Each tick runs the callback on the interface thread via the queue, and the timer is
            // disposed the first time the callback returns false.
            t = new Timer(_ => BeginInvokeOnMainThread(() => { if (!callback()) t.Dispose(); }), null, interval, interval);
        }
    }

    class TickerDeConsola : Ticker
    {
        protected override void EnableTimer() { }
        protected override void DisableTimer() { }
    }

    /// <summary>
    /// Reports that no file or folder exists. An opened file is a fresh in-memory stream, so
    /// anything written is lost.
    /// </summary>
    class AlmacenVacio : IIsolatedStorageFile
    {
        public Task CreateDirectoryAsync(string path) => Task.CompletedTask;
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(false);
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(false);
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(DateTimeOffset.MinValue);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new MemoryStream());
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new MemoryStream());
    }

    class RecursosVacios : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
