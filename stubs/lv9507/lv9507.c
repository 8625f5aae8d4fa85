/*
 * Stand-in for the native 9507 driver and its antenna bench (the library that
 * RaltaLia.LV9507Comm imports). It simulates the device: the interface runs a
 * program on an initialised port (USB, or a parallel port at 0x278, 0x378 or
 * 0x3BC), the motor turns the antenna one full turn when started, and each
 * reading gives the pattern level in dB at the current angle less the
 * attenuator setting. On a parallel port the interface program hears only the
 * commands sent to the address its port was initialised at. The CPort* objects
 * are loopback ports: what is sent is read back. Non-zero returns mean success.
 */
#include <math.h>
#include <stddef.h>
#include <stdio.h>

#define STEP_DEG 10      /* degrees the antenna turns between two readings */
#define TIMEOUT_S 0.5    /* port time-out, seconds */
#define FIFO_SIZE 40

static int port_type = 1;    /* 1 USB, anything else parallel */
static int port_ready;       /* portinit succeeded */
static int port_out;         /* output address given to portinit */
static int prog_running;     /* interface program started */
static int attenuation;      /* dB */
static int angle;            /* 0..359 */
static int to_turn;          /* degrees left to turn */
static int paused;

/* ---- interface ---- */

void *AcqAppConstruct(void *app) { *(char *)app = 0; return app; }
void AcqAppDestruct(void *app) { (void)app; }

int OpenDriver(void) { return 1; }
int Speed_PC(void) { return 1; }
int SetPortType(int type) { port_type = type; return 1; }

int portinit(int emetteur, int in, int out)
{
	(void)emetteur; (void)in;
	port_out = out;
	port_ready = port_type == 1 || out == 0x278 || out == 0x378 || out == 0x3BC;
	if (!port_ready)
		prog_running = 0;
	return port_ready;
}

/* the interface program runs and the command reaches it */
static int heard(int out) { return prog_running && (port_type == 1 || out == port_out); }

int transfertprog(unsigned short in, unsigned short out, const char *file)
{
	(void)in; (void)out;
	return port_ready && file != NULL && file[0] != 0;
}

int startprog(unsigned short in, unsigned short out, const char *file)
{
	prog_running = transfertprog(in, out, file);
	return prog_running;
}

void Reset_Interface(int in, int out)
{
	(void)in; (void)out;
	prog_running = 0;
	to_turn = 0;
	paused = 0;
}

int SetAttenuation(int in, int out, int att)
{
	(void)in;
	if (!heard(out))
		return 0;
	attenuation = att;
	return 1;
}

int Beep_PC(int in, int out, int status) { (void)in; (void)out; (void)status; return port_ready; }

/* status 1 starts a turn that ends a full turn past the plot offset; 0 stops. */
int CommandeMoteur(int in, int out, int status, int offset)
{
	(void)in;
	if (!heard(out))
		return 0;
	to_turn = status ? offset + 360 : 0;
	paused = 0;
	return 1;
}

int CommandePause(int in, int out, int status)
{
	(void)in;
	if (!heard(out))
		return 0;
	paused = status != 0;
	return 1;
}

/* One reading: turns the antenna on by a step when it moves, then measures. */
int LireAntenne(int in, int out, float *level, int echMax, int *scale, int *ang)
{
	(void)in;
	if (!heard(out))
		return 0;
	if (to_turn > 0 && !paused) {
		/* the turn to the plot start ends on it, then the full turn begins */
		int part = to_turn > 360 ? to_turn - 360 : to_turn;
		int step = part < STEP_DEG ? part : STEP_DEG;
		angle = (angle + step) % 360;
		to_turn -= step;
	}
	double c = cos(angle * M_PI / 180.0);
	*level = (float)(10.0 * log10(0.01 + 0.99 * c * c) - attenuation);
	*scale = echMax;
	*ang = angle;
	return 1;
}

int LireAntenneTestBench(int in, int out, float *level, int echMax, int *scale, int *ang)
{
	return LireAntenne(in, out, level, echMax, scale, ang);
}

/* ---- ports ---- */

typedef struct {
	double timeout;
	int error;
	int started;      /* driver started */
	int taken;        /* AccessPort done */
	unsigned char fifo[FIFO_SIZE];
	int head;
	int count;
	int entry;        /* entry point index, read by the wrapper at offset 68 */
} port_t;

_Static_assert(offsetof(port_t, entry) == 68, "entry point index at 68");
_Static_assert(sizeof(port_t) <= 80, "port fits the wrapper's block");

static void *port_init(void *p)
{
	port_t *port = p;
	*port = (port_t){ .started = 1, .timeout = TIMEOUT_S };
	return port;
}

static int port_send(port_t *port, const void *data, int n)
{
	if (port->count + n > FIFO_SIZE)
		return 0;
	for (int i = 0; i < n; i++)
		port->fifo[(port->head + port->count++) % FIFO_SIZE] = ((const unsigned char *)data)[i];
	return 1;
}

static int port_receive(port_t *port, void *data, int n)
{
	if (port->count < n)
		return 0;
	for (int i = 0; i < n; i++) {
		((unsigned char *)data)[i] = port->fifo[port->head];
		port->head = (port->head + 1) % FIFO_SIZE;
		port->count--;
	}
	return 1;
}

void *CPortConstruct(void *p) { return port_init(p); }
void *CPortAntConstruct(void *p) { return port_init(p); }
void *CPortUSBConstruct(void *p) { return port_init(p); }
void *CPortUSBAntConstruct(void *p) { return port_init(p); }
void CPortDestruct(port_t *port) { port->started = 0; }

int CPortGetPortAdress(port_t *port, int numero)
{
	static const int lpt[] = { 0x378, 0x278, 0x3BC };
	(void)port;
	return numero >= 1 && numero <= 3 ? lpt[numero - 1] : 0;
}

int CPortEmetFloat(port_t *port, float v) { return port_send(port, &v, sizeof v); }
void CPortEmetDouble(port_t *port, double v) { port_send(port, &v, sizeof v); }
int CPortGetFloat(port_t *port, float *v) { return port_receive(port, v, sizeof *v); }
int CPortGetDouble(port_t *port, double *v) { return port_receive(port, v, sizeof *v); }
void CPortWritePortByte(port_t *port, unsigned short addr, unsigned char b) { (void)addr; port_send(port, &b, 1); }
int CPortUSBAntEmetOctet(port_t *port, int octet) { unsigned char b = (unsigned char)octet; return port_send(port, &b, 1); }

int CPortUSBAntRecOctet(port_t *port, unsigned short *octet)
{
	unsigned char b;
	if (!port_receive(port, &b, 1))
		return 0;
	*octet = b;
	return 1;
}

void CPortSetError(port_t *port, int error) { port->error = error; }
void CPortResetStatus(port_t *port) { port->error = 0; }
void CPortResetPort(port_t *port) { port->head = 0; port->count = 0; }
double CPortGetTimeOut(port_t *port) { return port->timeout; }
double CPortUSBGetTimeOut(port_t *port) { return port->timeout; }
int CPortAccessPort(port_t *port) { port->taken = port->started; return port->taken; }
void CPortFreePort(port_t *port) { port->taken = 0; }
void CPortInstrIdentify(port_t *port, int no) { port->entry = no; }
int CPortDriverIsStarted(port_t *port) { return port->started; }
void CPortUSBClosingUSBCommunication(port_t *port) { port->taken = 0; port->started = 0; }

/* Writes to the log whether a parallel port answers at the address. */
void CPortAntTestLPTPort(port_t *port, int addr, const char *log)
{
	FILE *f = fopen(log, "a");
	(void)port;
	if (f == NULL)
		return;
	fprintf(f, "LPT 0x%X: %s\n", addr, addr == 0x278 || addr == 0x378 || addr == 0x3BC ? "ok" : "no port");
	fclose(f);
}
